/*
 * Loads and shows AdMob banner, interstitial and rewarded ads, keeping one ad object per index of
 * the inherited adIds arrays. Init loads the banner and caches an ad for every interstitial and
 * rewarded id. Each show or failed check replaces that index's ad with a fresh one. A custom id
 * wins only while useCustom is true and that entry is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;

namespace TalroDor.Ads
{
    public class AAAdmob : AdBase, IRewardedVideo
    {
        public static AAAdmob instance = null;

        public string customBanner = string.Empty;
        public string[] customIntersitial = new string[0];
        public string[] customRewardVideo = new string[0];
        public bool useCustom = false;

        Dictionary<int, InterstitialAd> interstitials = new Dictionary<int, InterstitialAd>();
        Dictionary<int, RewardedAd> rewardVideos = new Dictionary<int, RewardedAd>();

        void Awake()
        {
            // The first instance stays; a copy in a reloaded scene leaves it alone.
            if (instance == null)
                instance = this;
        }

        // The config's id where TestManager set one, else the one in adIds.
        string IdInForce(string custom, string id)
        {
            // With useCustom true and customBanner empty, adIds.bannerID is used. A null from
            // ElementAtOrDefault past a shorter custom array falls back the same way.
            return useCustom && !string.IsNullOrEmpty(custom) ? custom : id;
        }

        public void Init()
        {
            new BannerView(IdInForce(customBanner, adIds.bannerID)).LoadAd();
            for (int i = 0; i < adIds.interstitialIDs.Length; i++)
                CacheInterstitial(i);
            for (int i = 0; i < adIds.rewardVideoIDs.Length; i++)
                CacheRewardedVideo(i);
        }

        void CacheInterstitial(int idx)
        {
            // This indexes adIds.interstitialIDs directly, so idx must lie inside that array. The
            // custom array may be shorter.
            interstitials[idx] = new InterstitialAd(IdInForce(customIntersitial.ElementAtOrDefault(idx), adIds.interstitialIDs[idx]));
            interstitials[idx].LoadAd();
        }

        public void ShowInterstitial(Action onClosed, int idx)
        {
            // With no loaded ad, nothing is shown and onClosed never runs. Either way the index is
            // cached again.
            if (interstitials.ContainsKey(idx) && interstitials[idx].IsLoaded())
            {
                interstitials[idx].OnAdClosed += onClosed;
                interstitials[idx].Show();
            }
            CacheInterstitial(idx);
        }

        public Boolean IsReadyRewardedVideo(int idx = 0)
        {
            return rewardVideos.ContainsKey(idx) && rewardVideos[idx].IsLoaded();
        }

        public void CacheRewardedVideo(int idx = 0)
        {
            rewardVideos[idx] = new RewardedAd(IdInForce(customRewardVideo.ElementAtOrDefault(idx), adIds.rewardVideoIDs[idx]));
            rewardVideos[idx].LoadAd();
        }

        public void ShowRewardedVideo(Action<RewardedResultType> success = null, int idx = 0, Boolean autoShow = false)
        {
            if (!IsReadyRewardedVideo(idx))
            {
                CacheRewardedVideo(idx);
                // The new ad is checked at once, so autoShow shows it only if it loaded
                // synchronously. Otherwise the callback gets NotReady.
                if (autoShow && IsReadyRewardedVideo(idx))
                    ShowRewardedVideo(success, idx);
                else if (success != null)
                    success(RewardedResultType.NotReady);
                return;
            }

            var ad = rewardVideos[idx];
            // Each showing has its own flag: the reward event sets it, and the close handler turns
            // it into Finished or Skipped.
            bool earned = false;
            ad.OnUserEarnedReward += () => earned = true;
            ad.OnAdClosed += () =>
            {
                CacheRewardedVideo(idx);
                if (success != null)
                    success(earned ? RewardedResultType.Finished : RewardedResultType.Skipped);
            };
            ad.Show();
        }
    }
}
