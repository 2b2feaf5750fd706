/*
 * Shows interstitial and rewarded ads, picking AAAdmob or Unity Ads on each call from the flags on
 * TestManager.Instance. Interstitials are held back by a cooldown measured in Time.time and are
 * blocked when the PlayerPrefs key "isRemoveAd" is nonzero. Rewarded videos have no cooldown, and
 * Unity's ShowResult is mapped to RewardedResultType for the caller's callback.
 */
using UnityEngine;
using TalroDor.Ads;
using System;


namespace TalroDor{
	public class AdManager{
		/// <summary>
		/// Starting at float.MinValue lets the first cooldown check pass.
		/// </summary>
		static float lastAdTime = float.MinValue;
		static float lastVdTime = float.MinValue;
		static bool isFirst = true;

    public static void CheckAndShowInst() /// FOR Interstitial Ad
		{
			Debug.Log("CheckAndShowInst");
      
			// For example, with a timer of 30, a last show at 10 and now 25, 15 < 30, so it
			// returns.
			if(Time.time - lastAdTime < TestManager.Instance.instCheckTimer){ // limit
        return;
      }
			
			int removeMode = PlayerPrefs.GetInt("isRemoveAd",0);

			bool isRemove = (removeMode==0)?false:true;

			if(isRemove) // is remove
				return;

      if(!TestManager.Instance.useUnityInst){
        AAAdmob.instance.ShowInterstitial(null, 0);
      }
      else if(UnityEngine.Advertisements.Advertisement.IsReady()){
        UnityEngine.Advertisements.Advertisement.Show();
      }

			// This runs even when Unity Ads was not ready, so the cooldown restarts without an ad.
			lastAdTime = Time.time;
		}


		public static void CheckAndShowVideo(Action<RewardedResultType> success = null) /// for Rewarded Ad
		{
			Debug.Log("CheckAndShowVideo");
      
      if(!TestManager.Instance.useUnityVideo){
			  AAAdmob.instance.ShowRewardedVideo(success, 0, autoShow:true);
      }  
		  else if(UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo")){
        UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions
        {
            resultCallback = result =>
            {
                switch (result)
                {
                    case UnityEngine.Advertisements.ShowResult.Finished:
                        success?.Invoke(RewardedResultType.Finished);
                        break;
                    case UnityEngine.Advertisements.ShowResult.Skipped:
                        success?.Invoke(RewardedResultType.Skipped);
                        break;
                    case UnityEngine.Advertisements.ShowResult.Failed:
                        success?.Invoke(RewardedResultType.Failed);
                        break;
                }
            }
        };

        UnityEngine.Advertisements.Advertisement.Show("rewardedVideo",options);
      }

		}

    

	}

}
