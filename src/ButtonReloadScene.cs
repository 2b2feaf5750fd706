/*
 * A button labelled Reload Scene that asynchronously reloads the currently loaded scene when
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Ads;
public class ButtonReloadScene : ButtonBase
{
	// Use this for initialization
	void Start ()
	{
		SetText ("Reload Scene");
	}

	public override void OnClicked ()
	{
		Application.LoadLevelAsync (Application.loadedLevel);
	}
}
