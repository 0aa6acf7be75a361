/*
 * Abstract component base for ad backends. Interstitial and rewarded ads must be implemented,
 * while banners are optional: by default they are never ready, and showing or hiding them does
 * nothing.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Ads
{
    public abstract class IAdsProvider : MonoBehaviour
    {
        public abstract bool InterstitialReady();

        public abstract void ShowInterstitialAd(AdCallback callback);

        public abstract bool RewardedReady();

        public abstract void ShowRewardedAd(AdCallback callback);

        public virtual bool BannerReady()
        {
            return false;
        }

        public virtual void ShowBanner()
        {
            
        }

        public virtual void HideBanner()
        {

        }
    }
}
