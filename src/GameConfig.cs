using UnityEngine;
using System;

/// <summary>
/// The player's settings and progress flags, kept in PlayerPrefs ("on"/"off" strings and counts),
/// and the server's check-startup settings for this run. It lives across scenes.
/// </summary>
public class GameConfig : SingletonMono<GameConfig>
{
    // Saved
    public bool bgmOn;
    public bool pushOn;
    public bool firstLaunch;
    public bool isFinishTut;
    public bool isMoveRoomKitchen;
    public bool isMoveRoomEntrance;
    public bool isUseItem;
    public bool isReviewed;
    public bool dontShowReview;
    public bool playedEnding;
    public bool playedSouEnding;
    public bool readyReceiveReward;
    public bool shareFever;
    public int viewVadTimes;
    public int shareSNSTimes;
    public int popUpSNSTimes;
    public int feverTimeTimes;

    // From check-startup
    public int reviewNoTsukumon;
    public int reviewMoveRoom;
    public int reviewEndFeverTime;
    public int feverTimeInterval;
    public bool isApply;
    public string offerwallUrl = string.Empty;
    public bool isReviewReward;
    public int rewardPoint;
    public bool isRandomFever;
    public bool isPromotion;
    public bool showOfferWall;
    public bool showSerialCodeMessage;
    public int moveRoomAdInterval;
    public bool showButton10s;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        bgmOn = GetBool("bgm", "on");
        pushOn = GetBool("push", "on");
        firstLaunch = GetBool("first_launch", "on");
        isFinishTut = !GetBool("tutorial", "on");
        isMoveRoomKitchen = GetBool("is_move_kitchen", "off");
        isMoveRoomEntrance = GetBool("is_move_entrance", "off");
        isUseItem = GetBool("is_use_item", "off");
        isReviewed = GetBool("is_reviewed", "off");
        dontShowReview = GetBool("dont_show_review", "off");
        playedEnding = GetBool("play_ending", "off");
        playedSouEnding = GetBool("play_sou_ending", "off");
        readyReceiveReward = GetBool("ready_receive_reward", "off");
        viewVadTimes = PlayerPrefs.GetInt("view_vad_times", 0);
        shareSNSTimes = PlayerPrefs.GetInt("share_sns_times", 0);
        popUpSNSTimes = PlayerPrefs.GetInt("sns_show_times", 0);
        feverTimeTimes = PlayerPrefs.GetInt("fever_time_times", 0);
    }

    public void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True when the saved value, or the default when nothing is saved, is "on".
    /// </summary>
    public bool GetBool(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue) == "on";
    }

    /// <summary>
    /// Counts the times a room was found empty; the review prompt asks at the server's threshold.
    /// </summary>
    public int NoTsukumonTimes()
    {
        return Count("no_tsukumon_times");
    }

    /// <summary>
    /// Counts room moves for the review prompt.
    /// </summary>
    public int MoveRoomTimes()
    {
        return Count("move_room_times");
    }

    /// <summary>
    /// Counts the fevers that ended for the review prompt.
    /// </summary>
    public int EndFeverTimes()
    {
        return Count("end_fevertime_times");
    }

    /// <summary>
    /// Counts room moves for the interstitial; the count starts over once it reaches the server's
    /// interval, so every interval-th move shows one.
    /// </summary>
    public int MoveRoomAdsTimes()
    {
        int times = Count("move_room_ads_times");
        if (times >= moveRoomAdInterval)
        {
            Save("move_room_ads_times", 0);
        }
        return times;
    }

    private int Count(string key)
    {
        int times = PlayerPrefs.GetInt(key, 0) + 1;
        Save(key, times);
        return times;
    }

    /// <summary>
    /// "Never show again": the review prompt stays off from now on, whatever the server says.
    /// </summary>
    public void OffReviewApp()
    {
        dontShowReview = true;
        isReviewed = true;
        Save("dont_show_review", "on");
        Save("is_reviewed", "on");
    }

    /// <summary>
    /// Reports the day's visit to the main room to ART once a day.
    /// </summary>
    public void ARTLog()
    {
        int today = DateTime.Now.DayOfYear;
        if (SDKsOnOffManager.instance.isARTActive && PlayerPrefs.GetInt("art_log_day", -1) != today)
        {
            Save("art_log_day", today);
            Logger.d("[ART] main room visit, day " + today);
        }
    }

    public static bool IsRegistered()
    {
        return PlayerPrefs.GetInt("registered", 0) == 1;
    }

    public static void SetRegisterStatus(bool registered)
    {
        PlayerPrefs.SetInt("registered", registered ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void SetRegisterTime(DateTime time)
    {
        PlayerPrefs.SetString("register_time", time.ToString("o"));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The day of the year of the last login sync; -1 before the first.
    /// </summary>
    public static int GetLastTimeLogin()
    {
        return PlayerPrefs.GetInt("last_time_login", -1);
    }

    public static void SetLastTimeLogin(int dayOfYear)
    {
        PlayerPrefs.SetInt("last_time_login", dayOfYear);
        PlayerPrefs.Save();
    }
}
