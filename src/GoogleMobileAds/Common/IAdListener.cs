namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Ad listener.
    /// </summary>
    internal interface IAdListener
    {

        /// <summary>
        /// Event raised when a ad is loaded
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Event raised when AD failed to load.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Event raised when the ad is clicked.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Raised when the ad is closing.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Event raised when the ad layout is closed.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Event raised when the user is about to return to the application after
        /// clicking on an ad
        /// </summary>
        void FireAdLeftApplication();
    }
}
