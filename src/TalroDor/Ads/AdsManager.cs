/*
 * Scene-level entry for ads: its video calls pass to AdManager or AAAdmob.instance, which must
 * already be set when they run.
 */
using System;
using UnityEngine;

namespace TalroDor.Ads
{
    public class AdsManager : MonoBehaviour
    {
        public static AdsManager instance;
        public ADIDS adIds;

        void Awake()
        {
            // Each new copy replaces the previous one, unlike AAAdmob, where the first instance
            // wins.
            instance = this;
        }

        public void ShowVideoAds()
        {
            AdManager.CheckAndShowVideo();
        }

        public Boolean IsReadyRewardedVideo(int idx = 0)
        {
            return AAAdmob.instance.IsReadyRewardedVideo(idx);
        }

        public void ShowRewardedVideo(Action<RewardedResultType> success = null, int idx = 0, Boolean autoShow = false)
        {
            AAAdmob.instance.ShowRewardedVideo(success, idx, autoShow);
        }
    }
}
