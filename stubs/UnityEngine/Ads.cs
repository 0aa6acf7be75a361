// Stand-in for the ads SDK, not the SDK itself: no ad is fetched or shown. Placements are ready only
// after Initialize, an ad ends at once with ShowAdPlacementContent.result, and a banner placement is
// ready once loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    public delegate void ShowAdFinishCallback(ShowResult result);

    public class ShowAdCallbacks
    {
        public ShowAdFinishCallback finishCallback;
    }

    public class PlacementContent
    {
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        /// <summary>
        /// How every ad ends; a host may set another result.
        /// </summary>
        public static ShowResult result = ShowResult.Finished;

        public void Show(ShowAdCallbacks callbacks)
        {
            callbacks.finishCallback?.Invoke(result);
        }
    }

    public static class Monetization
    {
        public static bool isSupported => true;

        /// <summary>
        /// Set by Initialize; a host may clear it.
        /// </summary>
        public static bool isInitialized;

        /// <summary>
        /// What the last Initialize was given, read by the host.
        /// </summary>
        public static string gameId { get; private set; }
        public static bool testMode { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Monetization.gameId = gameId;
            Monetization.testMode = testMode;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return isInitialized ? new ShowAdPlacementContent() : null;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public class BannerLoadOptions
    {
        public Action loadCallback;
        public Action<string> errorCallback;
    }

    public static class Advertisement
    {
        private static readonly HashSet<string> loaded = new HashSet<string>();

        public static bool IsReady(string placementId)
        {
            return loaded.Contains(placementId);
        }

        public static class Banner
        {
            /// <summary>
            /// Read by the host.
            /// </summary>
            public static bool isShowing { get; private set; }

            public static void Load(string placementId, BannerLoadOptions options)
            {
                if (!Monetization.Monetization.isInitialized)
                {
                    options.errorCallback?.Invoke("the SDK is not initialized");
                    return;
                }
                loaded.Add(placementId);
                options.loadCallback?.Invoke();
            }

            public static void Show(string placementId)
            {
                isShowing = IsReady(placementId);
            }

            public static void Hide()
            {
                isShowing = false;
            }
        }
    }
}
