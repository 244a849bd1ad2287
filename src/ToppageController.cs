/*
 * Title screen: on start it logs a login analytics event, with extra first-launch data added once.
 * Each frame it then either keeps a forced-update dialog up or, on any touch or held left mouse
 * button, leaves for the tutorial, the festival room or the main room.
 */
using UnityEngine;

public class ToppageController : MonoBehaviour
{

    void Start()
    {
        Application.targetFrameRate = 40;

        EventHitBuilder builder = new EventHitBuilder();
		builder.SetEventCategory("Login");
		builder.SetEventAction(UserInfoService.GetIdString());
        if (SingletonMono<GameConfig>.Instance.firstLaunch)
        {
            ARTSDK.sendLtv(1743);
            // Persists first_launch as off alongside the one-time LTV call.
            SingletonMono<GameConfig>.Instance.Save("first_launch", "off");

			builder.SetCustomDimension(5, UserInfoService.GetIdString());
			builder.SetCustomDimension(2, "FreeUser");
			builder.SetCustomDimension(3, "Used No Item");
        }

        GAv3.getInstance().LogEvent(builder);
    }

    void Update()
    {
        if (APIResponse.isForcingUpdate)
        {
            // Checked every frame, so the dialog is shown again whenever no dialog is open.
            if (!UIManager.Instance.HasShowingDialog())
                UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("新しいバージョンがあります。アプリを更新してください。", OpenStore, 0.25f));
        }
        else if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            SingletonMono<AudioManager>.Instance.StopBGM();
            if (SingletonMono<GameConfig>.Instance.isFinishTut)
            {
                UserInfo userInfo = UserInfoService.GetUserInfo();
                // The festival room is chosen only when the festival is bought and the remaining
                // time is above zero.
                if (UserInfoService.GetUserInfo().IsBoughtFestival && userInfo.RemainFestivalTime > 0)
                    Navigator.LoadScene(Scene.RoomFestival);
                else
                    Navigator.LoadScene(Scene.RoomMain);
            }
            else
            {
                Navigator.LoadScene(Scene.Tutorial);
            }
        }
    }

    public static void OpenStore()
    {
        Application.OpenURL(APIResponse.actionUrl);
    }
}
