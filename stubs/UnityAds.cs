// Stand-in for the Unity Ads SDK, UnityEngine.Advertisements, which can't be had here. No ad service is
// rebuilt: it is ready once initialized, and a shown video is watched to its end at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Unity Ads: initialized");
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: " + placementId + " played to its end");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
