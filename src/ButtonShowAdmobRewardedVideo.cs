/*
 * Shows a rewarded video through the scene's AAAdmob; when the callback reports a non-default
 * result, the button enters a retry state that ignores clicks. Update then polls AdsManager every
 * half second and shows its rewarded video once one is ready.
 */
using UnityEngine;
using TalroDor.Ads;
public class ButtonShowAdmobRewardedVideo : ButtonBase
{
	int _adLoadStatus;
	float _timer;
	int _failCount;
	AAAdmob ad;

	public int showIndex;

	// Use this for initialization
	void Start ()
	{
		SetText ("Show Rewarded Video");

		ad = FindObjectOfType<AAAdmob> ();
	}

	public override void OnClicked ()
	{
		if (_adLoadStatus != 0)
			return;

		_adLoadStatus = 0;

		ad.ShowRewardedVideo ((obj) => {
			print ("rewarded video success ? ===> " + obj);

			if (obj != default(RewardedResultType)) {
				_adLoadStatus = 1;
				return;
			}
		}, showIndex, false);
	}

	void Update ()
	{
		// Keeping _timer current while idle delays the first poll by 0.5 s after the retry state
		// begins.
		if (_adLoadStatus == 0) {
			_timer = Time.time;
		} else if (_adLoadStatus == 1) {
			if ((Time.time - _timer) > 0.5f) {
				if (AdsManager.instance.IsReadyRewardedVideo ()) {
					print ("timer check load rewardedVideo ok ...");

					AdsManager.instance.ShowRewardedVideo ();
					_adLoadStatus = 0;
					return;
				} else {
					print ("timer check load rewardedVideo fail... again");
					_timer = Time.time;

					_failCount++;

					// Five failed polls, about 2.5 s, end the retry and return to idle.
					if (_failCount >= 5) {
						_failCount = 0;
						_adLoadStatus = 0;

						print ("timer check load rewardedVideo fail... end check");
					}
				}
			}
		}
	}
}
