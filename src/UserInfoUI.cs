/*
 * Keeps the room screen's level, point and timer labels, and its level-up, festival, coin and
 * reward buttons, in step with the user's data. Start and CollectPoint run CheckLvUp before
 * UpdateUI, because UpdateUI reads the next level that CheckLvUp caches in nextLv. Update
 * re-evaluates button visibility every frame from the current scene, magic, fever time and
 * festival purchase. LevelUp calls the level-up service, refreshes in the same order and raises
 * the ending and new-room notices.
 */
using UnityEngine;
using System;
using admob;
using ARTSDKPlugin;



public class UserInfoUI : ManualSingletonMono<UserInfoUI>
{
	public const int PT_PER_POINT = 10;
	public const int ENDING_LV = 0;

    public UILabel lblLv;
    public UILabel lblPt;
	public UILabel lblNextPoint;
    public GameObject lvUpButton;
    public UILabel lbUpCost;
    public UILabel lblMagicTime;
	public UILabel lblFeverTimeLabel;
    public UILabel lblFestival;
	public GameObject festivalButton;
	public GameObject buyCoin;
	public GameObject getReward;
    public GameObject blackBolder;

    private PlayerLevel nextLv;

    // Use this for initialization
    void Start()
    {
        CheckLvUp();
        UpdateUI();
    }

    public void CollectPoint()
    {
        // CheckLvUp runs before CachePoint and predicts the collected balance itself as Point +
        // PT_PER_POINT.
        CheckLvUp(true);
        UserInfoService.CachePoint(PT_PER_POINT);
        UpdateUI();
    }

	void Update()
	{
		if ((Navigator.CurrentScene == Scene.RoomMain) || (Navigator.CurrentScene == Scene.RoomKitchen) || (Navigator.CurrentScene == Scene.RoomEntrance))
        {
			if (SingletonMono<MagicManager>.Instance.CurrentMagic != null || ManualSingletonMono<TimeManager>.Instance.IsFeverTime)
            {
				if(lvUpButton != null && lvUpButton.activeSelf)
                    lvUpButton.SetActive(false);
            }

			var isFestival = UserInfoService.GetUserInfo().IsBoughtFestival;
			// Owning the festival shows both the festival and coin buttons. Losing it hides the
			// festival button and shows coins only if the last festival purchase was made today,
			// outside the festival room.
			if (isFestival && !festivalButton.activeSelf) {
				festivalButton.SetActive (true);
				buyCoin.SetActive (true);
			}
			else if (!isFestival && festivalButton != null && festivalButton.activeSelf)
            {
				festivalButton.SetActive (false);
                var lastDay = UserInfoService.GetLastTimeBuyFestival();
                var now = DateTime.Now;
                // The same calendar day is tested field by field on Day, Month and Year in local
                // time.
                if (lastDay.Day == now.Day && lastDay.Month == now.Month && lastDay.Year == now.Year && Navigator.CurrentScene != Scene.RoomFestival)
                {
                    buyCoin.SetActive(true);
                }
                else{
                    buyCoin.SetActive(false);
                }
                
			}

			// While isApply is false, the reward button shows only when no festival is owned and
			// none was bought today; in every other case it is hidden.
			if(getReward != null && !SingletonMono<GameConfig>.Instance.isApply)
            { 
                if(isFestival) {
					if (getReward.activeSelf) {
						getReward.SetActive (false);
					}
				}
                else{
                    var lastDay = UserInfoService.GetLastTimeBuyFestival();
                    var now = DateTime.Now;
                    if (lastDay.Day == now.Day && lastDay.Month == now.Month && lastDay.Year == now.Year && Navigator.CurrentScene != Scene.RoomFestival)
                    {
                        getReward.SetActive(false);
                    }
                    else{
                        getReward.SetActive(true);
                    }
                }
			}
			else if(getReward != null){
				getReward.SetActive(false);
			}
		}
		else if (Navigator.CurrentScene == Scene.RoomFestival)
		{
			// In the festival room the level-up button is hidden, and an active reward button is
			// swapped for the coin button.
			if (lvUpButton.activeSelf)
				lvUpButton.SetActive (false);

			if (getReward.activeSelf) {
				buyCoin.SetActive (true);
				getReward.SetActive (false);
			}

		}
	}

    /// <summary>
    /// Check is user have enough point to lv up
    /// </summary>
    public void CheckLvUp(bool collectPt = false)
    {
		// No level-up check runs while a tutorial controller exists, leaving nextLv and the button
		// as they were.
		if (ManualSingletonMono<TutorialController>.Instance != null)
			return;

        nextLv = UserInfoService.GetNextLevel();
        var currentInfo = UserInfoService.GetUserInfo();
        // The button is offered only below level 40, outside magic and fever time, and when a next
        // level exists.
        if (nextLv != null && lvUpButton != null && SingletonMono<MagicManager>.Instance.CurrentMagic == null && !ManualSingletonMono<TimeManager>.Instance.IsFeverTime && currentInfo.Level < 40)
        {
            if (collectPt)
            {
                Debug.Log(currentInfo.Point);
                //if enough pt but not LvUp
                if (currentInfo.Point < nextLv.LvupPoint && currentInfo.Point + PT_PER_POINT >= nextLv.LvupPoint)
                {
                    lbUpCost.text = string.Format("{0} pt", nextLv.LvupPoint);
                    lvUpButton.SetActive(true);
                }
            }
            else if (currentInfo.Point >= nextLv.LvupPoint)
            {
                lbUpCost.text = string.Format("{0} pt", nextLv.LvupPoint);
                lvUpButton.SetActive(true);
            }
            else
            {
                lvUpButton.SetActive(false);
            }
        }
        else if(lvUpButton != null)
        {
            lvUpButton.SetActive(false);
        }
    }

    public void UpdateUI()
    {
        var userInfo = UserInfoService.GetUserInfo();
        lblLv.text = userInfo.Level.ToString();
        lblPt.text = string.Format("{0} pt", userInfo.Point);
		// In the tutorial scene only the level and points are refreshed; the next-level label is
		// left alone.
		if (Navigator.currentScene == Scene.Tutorial) {
			return;
		}
		// Level 40 or above, or a missing next level, shows the max-level text instead of the next
		// cost.
		if (nextLv != null && userInfo.Level < 40)
        {
            lblNextPoint.text = string.Format("Next  {0}pt", nextLv.LvupPoint);
        }
        else
        {
            lblNextPoint.text = "レベルマックス";
        }
    }

    public void UpdateMagicTime(float time)
    {
        if (time > 0)
        {
			lblMagicTime.text = GameUtil.FormatTime(time);

        }
        else
        {
            lblMagicTime.text = string.Empty;
        }
    }

	public void UpdateFestivalTime(float time)
	{
		if (time > 0)
		{
			lblFestival.text = GameUtil.FormatTime(time);	
		}
		else
		{
			lblFestival.text = string.Empty;
		}
	}

    public void UpdateFeverTime(float time)
    {
        // Shows the countdown only for a time above 0 and no more than FEVER_TIME; any other time
        // clears the label.
        if(time > 0 && time <= TimeManager.FEVER_TIME)
        {
            lblFeverTimeLabel.text = string.Format("フィーバータイム終了まで\n{0}", GameUtil.FormatTime(time));
        }
        else
        {
            lblFeverTimeLabel.text = string.Empty;
        }
    }

    public void BuyPoint()
    {
        UIManager.Instance.ShowDialog(DialogName.UIShop);
    }

    public void LevelUp()
    {
        var result = UserInfoService.LevelUp();
        UIManager.Instance.ShowDialog(DialogName.UILevelUpResult, result);
        CheckLvUp();
        UpdateUI();
        ManualSingletonMono<TimeManager>.Instance.UpdateMaxSpawn();

        var userInfo = UserInfoService.GetUserInfo();

        // The ending notice needs level 39 or higher, at least 39 hunted, and the ending not yet
        // played.
        if (userInfo.Level >= 39 && TsukumonService.GetHuntedNum() >= 40 - 1 && !SingletonMono<GameConfig>.Instance.playedEnding) {
			ManualSingletonMono<RoomManager>.Instance.ShowEndingNavi (true);
		}

        // Reaching level 12 or 27 raises the new-room notice.
        if (userInfo.Level == 12 || userInfo.Level == 27)
        {
            ManualSingletonMono<RoomManager>.Instance.ShowNewRoomNoti(true);
        }
    }

    

    

    public void Ranking()
    {
        // Does nothing unless the Google Play service flag is on.
        if (!SDKsOnOffManager.instance.isGooglePlayServiceActive)
            return;
        RankingManager.updateAchievements ();
        Navigator.ReportRanking();
        UIManager.Instance.ShowDialog(DialogName.UIGameplayService);
    }

    public void GameCenterAuthenCallback(string message)
    {
        blackBolder.SetActive(false);
        UIIndicator.Hide();
    }
}
