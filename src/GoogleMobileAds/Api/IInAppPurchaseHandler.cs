namespace GoogleMobileAds.Api
{
    /// <summary>
    /// In app purchase handler.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Raises the in app purchase finished event.
        /// </summary>
        /// <param name="result">Result.</param>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Determines whether this instance is valid purchase the specified sku.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid purchase the specified sku; otherwise, <c>false</c>.</returns>
        /// <param name="sku">Sku.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the Android public key.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
