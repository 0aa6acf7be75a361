/*
 * Entry point for showing ads that forwards each call to a pluggable IAdsProvider component. For
 * video and rewarded ads the callback always gets a result. It gets Failed at once when no
 * provider is set or the provider isn't ready, and otherwise gets whatever the provider reports.
 * Banner calls take no callback and only log when they cannot go ahead.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TORVEVIK.UnityToolkit.Ads
{
    public class AdsController : MonoBehaviour
    {
        [SerializeField] public IAdsProvider provider;

        public void ShowVideoAd(AdCallback callback)
        {
            Debug.Log("ShowVideoAd");
            // When CheckProvider returns false it has already sent Failed to the callback, so
            // nothing more is needed here.
            if (CheckProvider(callback))
            {
                // A video ad here means the provider's interstitial placement, which gives no
                // reward.
                if (provider.InterstitialReady())
                {
                    provider.ShowInterstitialAd(callback);
                }
                else
                {
                    Debug.Log("Interstitial ad provider not ready");
                    callback.Invoke(AdResult.Failed);
                }
            }
        }

        public void ShowRewardedAd(AdCallback callback)
        {
            Debug.Log("ShowRewardedAd");
            if (CheckProvider(callback))
            {
                if (provider.RewardedReady())
                {
                    provider.ShowRewardedAd(callback);
                }
                else
                {
                    Debug.Log("Rewarded ad provider not ready");
                    callback.Invoke(AdResult.Failed);
                }
            }
        }

        public bool RewardedVideoReady()
        {
            // No provider counts as not ready here, without logging an error.
            if (provider == null) return false;
            return provider.RewardedReady();
        }

        private bool CheckProvider(AdCallback callback)
        {
            if (provider == null)
            {
                Debug.LogError("No video provider defined");
                callback.Invoke(AdResult.Failed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overload for banner calls, which have no callback to notify.
        /// </summary>
        private bool CheckProvider()
        {
            if (provider == null)
            {
                Debug.LogError("No video provider defined");
                return false;
            }

            return true;
        }

        public bool BannerReady()
        {
            if (provider == null) return false;
            return provider.BannerReady();
        }

        public void ShowBanner()
        {
            Debug.Log("ShowBanner");
            if (CheckProvider())
            {
                if (provider.BannerReady())
                {
                    provider.ShowBanner();
                }
                else
                {
                    Debug.Log("Banner ad provider not ready");
                }
            }
        }

        public void HideBanner()
        {
            Debug.Log("HideBanner");
            if (CheckProvider())
            {
                // Hiding is forwarded without a readiness check.
                provider.HideBanner();
            }
        }
    }
}
