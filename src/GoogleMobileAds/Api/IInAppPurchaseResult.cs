namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A completed purchase; FinishPurchase is called once the app has handled ProductId.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product ID.
        /// </summary>
        /// <value>The product ID.</value>
        string ProductId { get; }
        
        /// <summary>
        /// Finishes the purchase.
        /// </summary>
        void FinishPurchase();
    }
}
