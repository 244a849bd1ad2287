/*
 * Settings dialog: on show it syncs the sound and push toggles from config and enables each ending
 * replay button only when its unlock conditions hold. The toggle handlers persist on or off and
 * mirror the value in memory.
 */
using UnityEngine;

public class UISetting : GUIBaseDialogHandler
{
	public UIButton btnEnding;
	public UIButton btnSouEnding;
	public BounceToggle soundToggle;
	public BounceToggle pushToggle;
	public GameObject lblSerial;

	public override void OnBeginShow (object parameter)
	{
		soundToggle.Value = SingletonMono<GameConfig>.Instance.bgmOn;
		pushToggle.Value = SingletonMono<GameConfig>.Instance.pushOn;

		// Ending replay needs level 39 or more, 39 or more hunted, and the ending already played;
		// failing any one leaves the button disabled.
		if (UserInfoService.GetUserInfo ().Level >= 39) {
			if (TsukumonService.GetHuntedNum () >= 39 && SingletonMono<GameConfig>.Instance.playedEnding) {
				btnEnding.isEnabled = true;
			} else {
				btnEnding.isEnabled = false;
			}
		} else {
			btnEnding.isEnabled = false;
		}

		if (SouvenirService.IsUnlockedAllSouvenir ()
		    && SingletonMono<GameConfig>.Instance.playedSouEnding) {
			btnSouEnding.isEnabled = true;
		} else {
			btnSouEnding.isEnabled = false;
		}

		// The serial label is shown only when isApply is off and showSerialCodeMessage is on.
		if (SingletonMono<GameConfig>.Instance.isApply
		    || !SingletonMono<GameConfig>.Instance.showSerialCodeMessage)
			lblSerial.SetActive (false);
		else
			lblSerial.SetActive (true);
	}

	public void Hide ()
	{
		UIManager.Instance.HideDialog (DialogName.UISetting);
	}

	public void ShowNews ()
	{
		UIManager.Instance.ShowDialog (DialogName.UINews);
		UIManager.Instance.HideDialog (DialogName.UISetting);
	}

	public void PlayOpening ()
	{
		Navigator.LoadScene (Scene.Tutorial);
	}

    public void PlaySouEnding ()
    {
        Navigator.LoadScene(Scene.SouvenirEnding);
    }

	public void Review ()
	{
		Application.OpenURL ("market://details?id=jp.belvoto.tsukumon3d");
	}

	public void OnOffPush ()
	{
		string val = "on";
		bool isOn = true;

		// The toggle's current value is read, so this must run after the toggle has changed.
		if (!pushToggle.Value) {
			val = "off";
			isOn = false;
		}

		SingletonMono<GameConfig>.Instance.Save ("push", val);
		SingletonMono<GameConfig>.Instance.pushOn = isOn;
	}

	public void OnOffSound ()
	{
		string val = "on";
		bool isOn = true;

		if (!soundToggle.Value) {
			val = "off";
			isOn = false;
		}

		// The setting is saved as the string on or off, then applied to the live BGM.
		SingletonMono<GameConfig>.Instance.Save ("bgm", val);
		SingletonMono<GameConfig>.Instance.bgmOn = isOn;
		SingletonMono<AudioManager>.Instance.MuteBGM (!isOn,true);
	}

	public void ViewEnding ()
	{
		Navigator.LoadScene (Scene.Ending);
	}
}
