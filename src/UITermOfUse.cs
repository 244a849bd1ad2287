/*
 * Terms dialog shown in a web view. It hides the title when the connection check fails. Closing
 * hides the web view, waits 0.35 seconds, then hides the dialog and reopens the shop.
 */
using UnityEngine;
using System.Collections;

public class UITermOfUse : GUIBaseDialogHandler
{
	bool readyHide = false;
	public GameObject title;

	public override void OnBeginShow (object parameter)
	{
		WebviewBinding.InitWebView (false);
		string url = "https://api.example/web/page?id=1&ss=";
		WebviewBinding.showWebView (url + "");

		StartCoroutine (CheckConnection ());
	}

	private IEnumerator CheckConnection ()
	{
		yield return StartCoroutine (NetworkUtils.instance.CheckConnection (
			delegate(bool available) {
				if (!available) {
					title.SetActive (false);
				}
			}
		));
	}

	public void Close ()
	{
        // readyHide makes repeat taps during the delay do nothing.
        if (readyHide)
        {
            return;
        }
		WebviewBinding.hideWebView ();
		DelayHide ();
	}

	private void Hide ()
	{
		UIManager.Instance.HideDialog (DialogName.UITermOfUse);
		UIManager.Instance.ShowDialog (DialogName.UIShop);
	}

	private void DelayHide ()
	{
		readyHide = true;
		Invoke ("Hide", 0.35f);
	}
}
