// Stand-in for Unity Ads (UnityEngine.Advertisements): initialises at once, every placement is ready
// once initialised, and a shown ad is watched to the end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static string gameId { get; private set; }
        // 最後に表示したプレースメント
        public static string LastShown { get; private set; }

        public static void Initialize(string appId, bool testMode)
        {
            gameId = appId;
            isInitialized = true;
        }
        public static bool IsReady(string placementId) => isInitialized;
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!isInitialized) { showOptions?.resultCallback?.Invoke(ShowResult.Failed); return; }
            LastShown = placementId;
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
