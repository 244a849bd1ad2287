/*
 * Runs the fever-time prompt with a ten-second countdown. Opening it logs an analytics event and
 * increments a saved show counter. The countdown ticks once per second and closes the dialog at
 * zero. Choosing share stops the countdown and swaps to the share panel. OnApplicationPause
 * subtracts the wall-clock time spent paused, and Hide ends the fever period by recording its
 * time.
 */
using UnityEngine;
using System;

public class UIFeverConfirmHandler : GUIBaseDialogHandler
{
    public UILabel lblNum;
    public GameObject feverConfirm, snsShare;
    private int time;
    /// <summary>
    /// Static, so the action chosen for the latest show stays readable from other code.
    /// </summary>
    public static string eventAction;
    public override void OnBeginShow(object parameter)
    {
        snsShare.SetActive(false);
        feverConfirm.SetActive(true);
        time = 10;
        InvokeRepeating("UpdateTime", 1f, 1f);

        eventAction = "Periodic Pop up";
        // Launch-context parameters pick the event action. login_fever is checked before
        // after_tut_fever, and the default is periodic.
        if(Navigator.GetParams("login_fever", true) == "true")
        {
            eventAction = "First Time Login";
        }
        else if(Navigator.GetParams("after_tut_fever", true) == "true")
        {
            eventAction = "After Tutorial";
        }

        // The label carries the count before this show, so the first show logs "0". The counter is
        // then incremented and saved.
        GAv3.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Show Passive SNS").SetEventAction(eventAction).SetEventLabel((SingletonMono<GameConfig>.Instance.popUpSNSTimes).ToString()).SetCustomDimension(1, Navigator.CurrentSceneName).SetCustomDimension(4, UserInfoService.GetIdString()));
        SingletonMono<GameConfig>.Instance.popUpSNSTimes++;
        SingletonMono<GameConfig>.Instance.Save("sns_show_times", SingletonMono<GameConfig>.Instance.popUpSNSTimes);
    }
    public void UpdateTime()
    {
        if(time == 0)
        {
            CancelInvoke("UpdateTime");
            Hide();
        } 
        time--;
        lblNum.text = time.ToString();
    }
    public void ShareSNS()
    {
        CancelInvoke("UpdateTime");
        feverConfirm.SetActive(false);
        snsShare.SetActive(true);
    }
    /// <summary>
    /// Closing records the last fever time and cancels the fever period, whether reached by timeout
    /// or by the player.
    /// </summary>
    public void Hide()
    {
        UIManager.Instance.HideDialog(DialogName.UIFeverConfirm);
        UserInfoService.SetLastFeverTime();
        ManualSingletonMono<TimeManager>.Instance.CancelFeverTime();
    }
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Stores the pause moment as text, to be parsed back on resume.
            PlayerPrefs.SetString("fever_confirm_count", DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
        else
        {
            // Only a running countdown goes on: the share panel has stopped it.
            string timeStr = PlayerPrefs.GetString("fever_confirm_count");
            if (!string.IsNullOrEmpty(timeStr) && feverConfirm.activeSelf)
            {
                DateTime pauseTime = DateTime.Parse(timeStr);
                TimeSpan span = DateTime.Now.Subtract(pauseTime);
                // Only whole seconds count. For example, time 7 with a 4.8-second pause becomes 7
                // - 4 = 3, and a 10-second pause gives -3, which closes the dialog.
                time -= Mathf.FloorToInt((float)span.TotalSeconds);
                lblNum.text = time.ToString();
                if (time <= 0)
                {
                    CancelInvoke("UpdateTime");
                    Hide();
                }
            }
        }
    }
}
