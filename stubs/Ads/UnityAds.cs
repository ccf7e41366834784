// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): nothing is shown; what would show is printed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished, Skipped, Failed }

    public enum BannerPosition { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, CENTER }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static string gameId;
        static bool testMode;

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
        }

        /// <summary>True once initialized with a non-empty game id.</summary>
        public static bool IsReady() => !string.IsNullOrEmpty(gameId);

        public static bool IsReady(string placementId) => IsReady() && !string.IsNullOrEmpty(placementId);

        public static void Show() => Show("video", null);

        /// <summary>Prints the video that would show, then reports Finished (Failed when not ready) at once.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!IsReady(placementId))
            {
                Debug.Log("Unity Ads: not ready, nothing shown at " + placementId);
                showOptions?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            Debug.Log("Unity Ads: video at " + placementId + " (game " + gameId + (testMode ? ", test mode)" : ")"));
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
