/*
 * Confirmation dialog for leaving the tutorial. SkipTutorial logs the time spent, settles the
 * point balance if the tutorial was unfinished, marks it finished, closes the dialog and loads a
 * room scene; No only closes the dialog.
 */
using UnityEngine;

public class UISkipTutorialConfirm:GUIBaseDialogHandler
{
    public override void OnBeginShow(object parameter)
    {

    }

	public void SkipTutorial()
	{
		//Analytics logging
		GAv3.getInstance().LogTiming("Time to Quit Tutorial",(long)(Time.realtimeSinceStartup - ManualSingletonMono<TutorialController>.Instance.startTime),"","");
		if (!SingletonMono<GameConfig>.Instance.isFinishTut) {
			// Both branches pass 90 minus the current balance: a balance of 0 passes 90, and a
			// balance of 30 passes 60.
			if (UserInfoService.GetUserInfo().Point == 0) {
				UserInfoService.UpdatePoint (90);
			} else {
				long point = UserInfoService.GetUserInfo ().Point;
				UserInfoService.UpdatePoint (90 - point);
			}
			ARTSDK.sendLtv (1742);
		}
        SingletonMono<GameConfig>.Instance.Save ("tutorial", "off");

		SingletonMono<GameConfig>.Instance.isFinishTut = true;

		UIManager.Instance.HideDialog(DialogName.UISkipTutorial);

        // Returns to the festival room only if that was the previous scene; any other scene leads
        // to the main room.
        if (Navigator.BeforeScene == Scene.RoomFestival)
        {
            Navigator.LoadScene(Scene.RoomFestival);
        }
        else
        {
            Navigator.LoadScene(Scene.RoomMain);
        }

        
	}

    public void No()
    {
        UIManager.Instance.HideDialog(DialogName.UISkipTutorial);
    }
}
