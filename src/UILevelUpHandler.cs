/*
 * Shows the level-up result as exactly one of four panels, chosen by the LevelUpResult passed in.
 * Any result other than the three new-tsukumon cases shows case0. Hide closes the dialog through
 * UIManager.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class UILevelUpHandler : GUIBaseDialogHandler {
	public GameObject case0;
	public GameObject case1;
	public GameObject case2;
	public GameObject case3;

	public override void OnBeginShow (object parameter)
	{
		// The parameter must be a boxed LevelUpResult, or this unboxing cast throws.
		LevelUpResult result = (LevelUpResult)parameter;
		switch (result) {
		// Each case turns its own panel on and the other three off, so a panel left visible by an
		// earlier showing is cleared.
		case LevelUpResult.NEW_TSUKUMON:
			case1.SetActive (true);
			case0.SetActive (false);
			case2.SetActive (false);
			case3.SetActive (false);
			break;
		case LevelUpResult.NEW_TSUKUMON_MAXNUM:
			case2.SetActive (true);
			case0.SetActive (false);
			case1.SetActive (false);
			case3.SetActive (false);
			break;
		case LevelUpResult.NEW_TSUKUMON_ROOM_MAXNUM:
			case3.SetActive (true);
			case0.SetActive (false);
			case1.SetActive (false);
			case2.SetActive (false);
			break;
		default:
			case0.SetActive (true);
			case1.SetActive (false);
			case2.SetActive (false);
			case3.SetActive (false);
			break;
		}
	}

	public void Hide() {
		UIManager.Instance.HideDialog (DialogName.UILevelUpResult, null);
	}
}
