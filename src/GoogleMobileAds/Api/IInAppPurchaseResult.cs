namespace GoogleMobileAds.Api
{
    /// <summary>
    /// In app purchase result.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Should be called after client handles this results, in order for the call back to finish.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        /// The product Id.
        /// </summary>
        string ProductId { get; }
    }
}
