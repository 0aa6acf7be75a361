/*
 * Ad backend built on the Unity Monetization and Advertisements APIs. Awake starts the SDK with
 * the game id for the current platform and then loads the banner. Each show call stores the
 * caller's callback in a field for its ad kind and shows the placement content. When the ad
 * finishes, the SDK result is turned into an AdResult and handed to the stored callback at the end
 * of the frame through a coroutine.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.Monetization;
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace TORVEVIK.UnityToolkit.Ads
{
    public class UnityMonetV3AdsProvider : IAdsProvider
    {
        public string rewardedPlacementId = "rewardedVideo";
        public string simplePlacementId = "video";
        public string bannerPlacementId = "banner";
        
		public string androidGameId = string.Empty;
		public string iosGameId = string.Empty;

        /// <summary>
        /// One pending callback per ad kind; showing another ad of the same kind replaces it.
        /// </summary>
        private AdCallback interstitialCallback;
        private AdCallback rewardedCallback;
        
        void Awake()
        {
            if (Monetization.isSupported)
            {
                var initCalled = false;
                // The game id of the platform the game runs on starts the SDK, in test mode only
                // in development builds.
                var gameId = Application.platform == RuntimePlatform.IPhonePlayer ? iosGameId : androidGameId;
                if (!string.IsNullOrEmpty(gameId))
                {
                    Monetization.Initialize(gameId, Debug.isDebugBuild);
                    initCalled = true;
                }

                // The banner is only loaded after Initialize has been called with a non-empty game
                // id.
                if (initCalled)
                {
                    LoadBanner();
                }
            }
        }

        private void LoadBanner()
        {
            // An empty banner placement id turns banner loading off.
            if (string.IsNullOrEmpty(bannerPlacementId))
            {
                return;
            }

            BannerLoadOptions options = new BannerLoadOptions();
            options.loadCallback = () => { Debug.Log("Monetization banner loaded"); };
            options.errorCallback = (string msg) => { Debug.LogFormat("Monetization banner not loaded : {0}", msg); };
            Advertisement.Banner.Load(bannerPlacementId, options);
        }

        public override bool InterstitialReady()
        {
            return Monetization.IsReady(simplePlacementId);
        }

        /// <summary>
        /// Shows an interstitial ad (will NOT reward the player)
        /// </summary>
        public override void ShowInterstitialAd(AdCallback callback)
        {
            interstitialCallback = callback;
            ShowAd(simplePlacementId, InterstitialFinishedCallback);
        }

        private void InterstitialFinishedCallback(UnityEngine.Monetization.ShowResult result)
        {
            // The field is read when the ad finishes, so it uses the callback stored most recently
            // for interstitials.
            ConvertCallback(result, interstitialCallback);
        }

        public override bool RewardedReady()
        {
            return Monetization.IsReady(rewardedPlacementId);
        }

        public override void ShowRewardedAd(AdCallback callback)
        {
            rewardedCallback = callback;
            ShowAd(rewardedPlacementId, RewardedFinishedCallback);
        }

        private void RewardedFinishedCallback(UnityEngine.Monetization.ShowResult result)
        {
            ConvertCallback(result, rewardedCallback);
        }

        private void ShowAd(string placementId, ShowAdFinishCallback finishCallback)
        {
            var callbacks = new ShowAdCallbacks();
            callbacks.finishCallback = finishCallback;

            // The as cast gives null when the content is missing or not a ShowAdPlacementContent,
            // and the ad then ends in Failed.
            var ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
            if (ad == null)
            {
                // Failure goes through the same finish callback, so the caller still gets Failed
                // through ConvertCallback, one frame-end later.
                finishCallback(UnityEngine.Monetization.ShowResult.Failed);
                return;
            }
            ad.Show(callbacks);
        }

        private void ConvertCallback(UnityEngine.Monetization.ShowResult result, AdCallback callback)
        {
            if (callback == null)
            {
                Debug.LogError("Get ad result but no callback defined");
                return;
            }

            // Failed is the default for any result value not listed in the switch.
            var newResult = AdResult.Failed;
            switch (result)
            {
                case UnityEngine.Monetization.ShowResult.Failed:
                    newResult = AdResult.Failed;
                    break;
                case UnityEngine.Monetization.ShowResult.Skipped:
                    newResult = AdResult.Skipped;
                    break;
                case UnityEngine.Monetization.ShowResult.Finished:
                    newResult = AdResult.Finished;
                    break;
            }

            // The caller's callback runs at the end of the frame in a coroutine on this component,
            // not inside the SDK's finish event.
            StartCoroutine(DelayedCallback(callback, newResult));
        }

        private IEnumerator DelayedCallback(AdCallback callback, AdResult result)
        {
            yield return new WaitForEndOfFrame();
            callback.Invoke(result);
        }

        public override bool BannerReady()
        {
            // Banner readiness is checked through the Advertisement API, the same one LoadBanner
            // uses.
            return Advertisement.IsReady(bannerPlacementId);
        }

        public override void ShowBanner()
        {
            Advertisement.Banner.Show(bannerPlacementId);
        }

        public override void HideBanner()
        {
            // Hide takes no placement id, so it hides whichever banner is showing.
            Advertisement.Banner.Hide();
        }
    }
}
