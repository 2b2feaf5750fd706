/*
 * A button labelled Show Video; clicking it asks AdsManager.instance to show a video ad.
 */
using UnityEngine;
using TalroDor.Ads;

public class ButtonShowVideo : ButtonBase
{
	// Use this for initialization
	void Start ()
	{
		SetText ("Show Video");
	}

	public override void OnClicked ()
	{
		AdsManager.instance.ShowVideoAds ();
	}
}
