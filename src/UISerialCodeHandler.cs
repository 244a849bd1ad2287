/*
 * Dialog for entering a serial or invite code. The show parameter picks between the input panel
 * and the other-app panel. VerifyCode sends the typed text, and OnVerifyCode either grants the
 * item and switches to the completion panel, or shows the error panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISerialCodeHandler : GUIBaseDialogHandler {
	public GameObject serialCode;
	public GameObject serialCodeOtherApp;
	public GameObject inputComplete;
	public GameObject inputError;
	public News news;

	public override void OnBeginShow (object parameter)
	{
		// The parameter must be a dictionary holding a bool under input and a News under news;
		// otherwise the casts throw.
		Dictionary<string,object> dict = parameter as Dictionary<string,object>;
		bool isInputting = (bool)dict ["input"];

		news = (News)dict ["news"];

		if (isInputting) {
			serialCode.SetActive (true);
			serialCodeOtherApp.SetActive (false);
			inputComplete.SetActive (false);
			inputError.SetActive (false);
		} else {
			serialCode.SetActive (false);
			serialCodeOtherApp.SetActive (true);
			inputComplete.SetActive (false);
			inputError.SetActive (false);
		}
	}

	public void CopyCode ()
	{

	}

	public void ReturnNewsDetail ()
	{
		UIManager.Instance.ShowDialog (DialogName.UINews, news);
		UIManager.Instance.HideDialog (DialogName.UISerialCode);
	}

	public void ReturnInputCode ()
	{
		serialCode.SetActive (true);
		serialCodeOtherApp.SetActive (false);
		inputComplete.SetActive (false);
		inputError.SetActive (false);
	}

	public void VerifyCode ()
	{
		// Passing true also finds an inactive input field, so the value is read even if its panel
		// is hidden.
		StartCoroutine (APIHelperSendInviteCode.newInstance ().callAPI (serialCode.GetComponentInChildren<UIInput> (true).value, OnVerifyCode));
	}

	/// <summary>
	/// The server takes another player's invite code once and names the reward item; a refused
	/// code, no reply or a reply that names no item (a forced update) shows the error panel.
	/// </summary>
	void OnVerifyCode (APIResponseSendInviteCode response)
	{
		bool verified = response != null && response.isSuccess () && response.itemID > 0;

		if (verified) {
			ItemService.AddItem ((int)response.itemID);
			serialCode.SetActive (false);
			serialCodeOtherApp.SetActive (false);
			inputComplete.SetActive (true);
			inputError.SetActive (false);
		} else {
			// On failure the input panel stays active alongside the error panel.
			serialCode.SetActive (true);
			serialCodeOtherApp.SetActive (false);
			inputComplete.SetActive (false);
			inputError.SetActive (true);
		}
	}

	public void Hide ()
	{
		UIManager.Instance.HideDialog (DialogName.UISerialCode);
	}
}
