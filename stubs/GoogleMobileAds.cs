// Stand-in for the AdMob SDK: an ad loads when it has an ad unit id, and showing prints that id.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public readonly string adUnitId;
        public event Action OnAdClosed;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd()
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            Debug.Log("AdMob " + GetType().Name + " " + adUnitId + (loaded ? " loaded" : " failed to load"));
        }

        public bool IsLoaded() => loaded;

        public virtual void Show()
        {
            Debug.Log("AdMob shows " + GetType().Name + " " + adUnitId);
            loaded = false;
            OnAdClosed?.Invoke();
        }
    }

    public class BannerView : InterstitialAd
    {
        public BannerView(string adUnitId) : base(adUnitId) { }
    }

    public class RewardedAd : InterstitialAd
    {
        public event Action OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId) { }

        public override void Show()
        {
            // Every show earns the reward here, while AdMob grants it only when the user watches
            // enough.
            OnUserEarnedReward?.Invoke();
            base.Show();
        }
    }
}
