/*
 * Keeps the games-service panel in step with the sign-in state. The achievement and leaderboard
 * buttons are enabled only while signed in, and the login button's label switches between login
 * and logout.
 */
using UnityEngine;

public class UIGameplayServiceHandler : GUIBaseDialogHandler
{
    public UIButton btnLeaderboard, btnAchievement, btnLogin;
    public override void OnBeginShow(object parameter)
    {
        // The state is read from the manager on each open, so the panel reflects sign-ins made
        // elsewhere.
        UpdateStatus(GooglePlayGamesManager.Instance.IsAlreadyLoginGoogle);
    }
    public void ShowLeaderboard()
    {
        GooglePlayGamesManager.Instance.ShowLeaderboardUI();
    }
    public void ShowAchievement()
    {
        GooglePlayGamesManager.Instance.ShowAchievementsUI();
    }
    public void UpdateStatus(bool login)
    {
        if (login == true)
        {
            btnLogin.GetComponentInChildren<UILabel>().text = "ログアウト";
            btnAchievement.isEnabled = true;
            btnLeaderboard.isEnabled = true;
        }
        else
        {
            btnLogin.GetComponentInChildren<UILabel>().text = "ログイン";
            btnAchievement.isEnabled = false;
            btnLeaderboard.isEnabled = false;
            
        }
    }
    public void Login()
    {
        if(GooglePlayGamesManager.Instance.IsAlreadyLoginGoogle == false)
        {
            // UpdateStatus is passed as the login callback, so the buttons update with whatever
            // result the manager reports.
            GooglePlayGamesManager.Instance.Login(UpdateStatus);
        }
        else
        {
            // Logout updates the UI immediately, without waiting for a result.
            GooglePlayGamesManager.Instance.Logout();
            UpdateStatus(false);
        }
    }
}
