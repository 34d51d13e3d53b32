/*
 * Shows a text toast with a scale animation, optionally hiding it after showTime seconds.
 */
using UnityEngine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToastPanel : PanelBase {
	public UnityEngine.UI.Text _txtMessage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowToast(string szMessage, float showTime = 0)
	{
		_txtMessage.text = szMessage;
		// Drops any earlier timed hide so it can't close the new toast early; a showTime of 0
		// keeps the toast up until HideToast.
		CancelInvoke ("HidePanel");

		if (showTime > 0) {
			Invoke ("HidePanel", showTime);
		}
		ShowPanel (null, true);
	}



	public void HideToast()
	{
		HidePanel (null, true);
	}
}
