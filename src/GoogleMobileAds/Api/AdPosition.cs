namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The positions by which view can be aligned on the device screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Align at the top of the screen and in the horizontal center.
        /// </summary>
        Top,

        /// <summary>
        /// Align at the bottom of the screen and in the horizontal center.
        /// </summary>
        Bottom,

        /// <summary>
        /// Aligned at the left side of the screen at the top.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Aligned at the right side of the screen at the top.
        /// </summary>
        TopRight,

        /// <summary>
        /// Aligned at the left side of the screen at the bottom.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Aligned at the right side of the screen at the bottom.
        /// </summary>
        BottomRight
    }
}
