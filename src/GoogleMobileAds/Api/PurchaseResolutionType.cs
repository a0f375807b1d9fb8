namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Resolution type for an InAppPurchase
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Represents a failure in processing purchase transaction.
        /// </summary>
        Failure,

        /// <summary>
        /// Represents a success of completing purchase transaction.
        /// </summary>
        Success,
        
        /// <summary>
        /// Represents a user action in dismissing a purchase request.
        /// </summary>
        Cancelled,
        
        /// <summary>
        /// Represents a non valid purchase.
        /// </summary>
        InvalidProduct
    }
}
