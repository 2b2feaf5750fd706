/*
 * Base for labelled buttons: Awake routes each Button click to the subclass's OnClicked, and
 * SetText sets the label.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button), typeof(Text))]
public abstract class ButtonBase : MonoBehaviour
{
	void Awake ()
	{
		GetComponent<Button> ().onClick.AddListener (OnClicked);
	}

	public void SetText (string text)
	{
		GetComponent<Text> ().text = text;
	}

	public abstract void OnClicked ();
}
