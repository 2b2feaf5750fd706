/*
 * Ad unit ids: one banner, plus indexed interstitial and rewarded-video lists.
 */
using UnityEngine;

namespace TalroDor.Ads
{
    public class ADIDS : ScriptableObject
    {
        public string bannerID;
        public string[] interstitialIDs;
        public string[] rewardVideoIDs;
    }
}
