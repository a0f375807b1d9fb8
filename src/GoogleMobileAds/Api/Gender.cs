namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Indicates the gender value to be unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Indicates the gender value to be male.
        /// </summary>
        Male,

        /// <summary>
        /// Indicates the gender value to be female.
        /// </summary>
        Female,
    }
}
