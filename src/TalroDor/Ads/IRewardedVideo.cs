/*
 * Declares the outcomes a rewarded video can report, and an interface to check, cache and show a
 * rewarded video by index.
 */
using System;

namespace TalroDor.Ads
{
    public enum RewardedResultType
    {
        Finished,
        Skipped,
        Failed,
        NotReady
    }
    public interface IRewardedVideo : IIBase
    {
        Boolean IsReadyRewardedVideo(int idx = 0);
        void CacheRewardedVideo(int idx = 0);
        void ShowRewardedVideo(Action<RewardedResultType> success = null, int idx = 0, Boolean autoShow = false);
    }
}
