namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the position of the given object.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Represents a position at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Represents a position at the bottom of the screen.
        /// </summary>
        Bottom,
        
        /// <summary>
        /// Represents a position at the top-left corner of the screen.
        /// </summary>
        TopLeft,
        
        /// <summary>
        /// Represents a position at the top-right corner of the screen.
        /// </summary>
        TopRight,
        
        /// <summary>
        /// Represents a position at the bottom-left corner of the screen.
        /// </summary>
        BottomLeft,
        
        /// <summary>
        /// Represents a position at the bottom-right corner of the screen.
        /// </summary>
        BottomRight
    }
}
