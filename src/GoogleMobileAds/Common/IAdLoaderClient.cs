namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // This interface defines adLoader members to communicate with the
    // native ad plugin.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Returns nothing; results arrive only through the two events above.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
