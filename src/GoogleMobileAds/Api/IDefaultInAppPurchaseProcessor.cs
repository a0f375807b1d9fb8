using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Processor for the default purchase flow. IsValidPurchase decides which SKUs count, completed
    /// results arrive in ProcessCompletedInAppPurchase, and AndroidPublicKey supplies the key for
    /// Android purchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Return public key for Inapp purchase.
        /// </summary>
        /// <value>The key.</value>
        string AndroidPublicKey { get; }
        
        /// <summary>
        /// Processes the completed in app purchase result.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines if sku provided represents a valid purchase.
        /// </summary>
        /// <param name='sku'>
        /// Stock keeping unit.
        /// </param>
        /// <returns>
        /// <c>true</c> if this instance is valid purchase otherwise, <c>false</c>.
        /// </returns>
        bool IsValidPurchase(string sku);
    }
}
