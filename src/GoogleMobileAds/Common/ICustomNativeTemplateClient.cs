namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface defines CustomNativeTemplateAd members to 
    /// communicate with the native ad plugin.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        /// <summary>
        /// These names are the keys to pass to GetText, GetImageByteArray and PerformClick.
        /// </summary>
        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
