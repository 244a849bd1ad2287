using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game's clock, alive across scenes from the first start: each room's spawn counter
/// (ROOM_COUNTER), the fever, the festival and the magic timers, and the flags the rooms pass on
/// to the next scene (lastRoom, showReview, showAds, AdCounter).
/// </summary>
public class TimeManager : ManualSingletonMono<TimeManager>
{
    /// <summary>
    /// Seconds between two creatures in a room; the count bar shows them as 0–1.
    /// </summary>
    public const float SPAWN_TIME = 60f;
    public const float FESTIVAL_SPAWN_TIME = 5f;
    /// <summary>
    /// The longest time the fever label shows.
    /// </summary>
    public const float FEVER_TIME = 1200f;

    public int AdCounter;

    public bool IsFeverTime;

    public List<RoomCounter> counters;

    /// <summary>
    /// Whole seconds left of the running festival; 0 when none runs.
    /// </summary>
    public int festivalCount;

    public RoomType lastRoom;

    public float remainMagicTime;

    public bool showAds;

    public bool showReview;

    float remainFeverTime;
    float festivalTime;
    /// <summary>
    /// The wait for the next fever as a share of GameConfig.feverTimeInterval: 1, or drawn from
    /// 0.5–1.5 when the server asks for random fevers.
    /// </summary>
    float feverFactor = 1f;
    /// <summary>
    /// The room whose saved creatures have been placed since it loaded.
    /// </summary>
    RoomManager filledRoom;

    protected override void Awake()
    {
        base.Awake();
        counters = CRUDFactory.GetCRUDByModel<RoomCounter>().GetAll();
        UpdateMaxSpawn();
        DrawFeverFactor();
    }

    /// <summary>
    /// The first start seeds the main room's and the festival's counters; the kitchen and the
    /// entrance get theirs when their first creatures are unlocked, their Id being the room's number.
    /// </summary>
    RoomCounter AddCounter(RoomType room)
    {
        RoomCounter counter = new RoomCounter();
        counter.Id = (int)room;
        counter.Room = room;
        counter.CurrentTsuTime = SPAWN_TIME;
        counter.CanMinus10s = true;
        CRUDFactory.GetCRUDByModel<RoomCounter>().Insert(counter);
        counters.Add(counter);
        return counter;
    }

    public RoomCounter GetCounter(RoomType room)
    {
        return counters.Find(c => c.Room == room);
    }

    void Save(RoomCounter counter)
    {
        CRUDFactory.GetCRUDByModel<RoomCounter>().Update(counter);
    }

    /// <summary>
    /// The room scene now showing, or null (the tutorial has a RoomManager of its own, but no
    /// counter runs there). Navigator names the next scene at once, while it loads at the end of
    /// the frame: until then the last scene's RoomManager is not the room's.
    /// </summary>
    static RoomManager CurrentRoom()
    {
        Scene scene = Navigator.CurrentScene;
        if (Application.loadedLevelName != scene.ToString())
        {
            return null;
        }
        if (scene == Scene.RoomMain || scene == Scene.RoomKitchen || scene == Scene.RoomEntrance || scene == Scene.RoomFestival)
        {
            return RoomManager.Instance;
        }
        return null;
    }

    void Update()
    {
        float delta = Time.deltaTime;
        RoomManager room = CurrentRoom();

        if (room != null && room != filledRoom)
        {
            FillRoom(room);
        }

        foreach (RoomCounter counter in counters)
        {
            CountDown(counter, delta, room != null && room.currentRoom == counter.Room ? room : null);
        }

        UpdateMagic(delta);
        UpdateFever(delta, room);
        UpdateFestival(delta, room);
    }

    /// <summary>
    /// A room that loads gets back the creatures its counter says are out, and the souvenirs
    /// waiting for it (a magic used in another room leaves them on the main room's counter).
    /// </summary>
    void FillRoom(RoomManager room)
    {
        filledRoom = room;
        RoomCounter counter = GetCounter(room.currentRoom);
        if (counter == null)
        {
            return;
        }

        for (int i = 0; i < counter.CurrentTsuNum; i++)
        {
            room.SpawnTsukumon();
        }

        if (counter.CurrentSouNum > 0)
        {
            for (int i = 0; i < counter.CurrentSouNum; i++)
            {
                room.SpawnSouvenir(i);
            }
            counter.CurrentSouNum = 0;
            Save(counter);
        }

        room.UpdateTsukumonNum(counter.CurrentTsuNum);

        if (IsFeverTime)
        {
            room.ShowFeverAnim(true);
        }
    }

    /// <summary>
    /// Every room's counter runs wherever the player is; a creature due in the room on screen
    /// appears at once with a souvenir, one due elsewhere waits there for the player. A full room
    /// holds its counter. The festival's counter runs only during a festival.
    /// </summary>
    void CountDown(RoomCounter counter, float delta, RoomManager room)
    {
        bool festival = counter.Room == RoomType.FESTIVAL;
        if (festival && festivalCount <= 0)
        {
            return;
        }

        if (counter.CurrentTsuNum < counter.MaxTsuSpawnNum)
        {
            counter.CurrentTsuTime -= delta;
            if (counter.CurrentTsuTime <= 0)
            {
                counter.CurrentTsuNum++;
                counter.CurrentTsuTime = festival ? FESTIVAL_SPAWN_TIME : SPAWN_TIME;
                // Each new countdown may be cut by 10 s once.
                counter.CanMinus10s = !festival;
                Save(counter);

                if (room != null)
                {
                    room.SpawnTsukumon();
                    room.SpawnSouvenir();
                    room.UpdateTsukumonNum(counter.CurrentTsuNum);
                }
            }
        }

        if (room != null)
        {
            room.UpdateRemainSpawnTime(counter.CurrentTsuTime);
            room.UpdateCountbar(counter.CurrentTsuTime);
        }
    }

    /// <summary>
    /// A caught creature leaves its room's counter.
    /// </summary>
    public void UpdateRemainNumToHunt()
    {
        RoomManager room = CurrentRoom();
        if (room == null)
        {
            return;
        }
        RoomCounter counter = GetCounter(room.currentRoom);
        if (counter == null)
        {
            return;
        }
        if (counter.CurrentTsuNum > 0)
        {
            counter.CurrentTsuNum--;
        }
        Save(counter);
        room.UpdateTsukumonNum(counter.CurrentTsuNum);
    }

    /// <summary>
    /// How many creatures each room holds follows the player's level; the festival keeps its ten.
    /// </summary>
    public void UpdateMaxSpawn()
    {
        foreach (RoomType room in new RoomType[] { RoomType.ROOM_MAIN, RoomType.ROOM_KITCHEN, RoomType.ROOM_ENTRANCE })
        {
            int max = UserInfoService.GetMaxTsukumonNumAtCurrentLevel(room);
            RoomCounter counter = GetCounter(room);
            if (counter == null)
            {
                if (max == 0)
                {
                    continue;
                }
                counter = AddCounter(room);
            }
            if (counter.MaxTsuSpawnNum != max)
            {
                counter.MaxTsuSpawnNum = max;
                Save(counter);
            }
        }
    }

    #region Magic
    /// <summary>
    /// The magic's time runs in every scene; at its end the magic ends wherever the player is.
    /// </summary>
    void UpdateMagic(float delta)
    {
        if (remainMagicTime <= 0)
        {
            return;
        }
        remainMagicTime -= delta;
        if (UserInfoUI.Instance != null)
        {
            UserInfoUI.Instance.UpdateMagicTime(remainMagicTime);
        }
        if (remainMagicTime <= 0)
        {
            remainMagicTime = 0;
            if (SingletonMono<MagicManager>.Instance.CurrentMagic != null)
            {
                SingletonMono<MagicManager>.Instance.EndMagic();
            }
        }
    }
    #endregion

    #region Fever
    void DrawFeverFactor()
    {
        feverFactor = SingletonMono<GameConfig>.Instance.isRandomFever ? UnityEngine.Random.Range(0.5f, 1.5f) : 1f;
    }

    /// <summary>
    /// A fever is due once the interval has passed since the last one (UserInfo.LastFeverTime);
    /// it starts in the main room, the kitchen or the entrance, not under a magic. No interval from
    /// the server, no fever.
    /// </summary>
    void UpdateFever(float delta, RoomManager room)
    {
        if (IsFeverTime)
        {
            remainFeverTime -= delta;
            if (UserInfoUI.Instance != null)
            {
                UserInfoUI.Instance.UpdateFeverTime(remainFeverTime);
            }
            if (remainFeverTime <= 0)
            {
                UserInfoService.SetLastFeverTime();
                CancelFeverTime();
            }
            return;
        }

        int interval = SingletonMono<GameConfig>.Instance.feverTimeInterval;
        if (room == null || Navigator.CurrentScene == Scene.RoomFestival || interval <= 0
            || SingletonMono<MagicManager>.Instance.CurrentMagic != null)
        {
            return;
        }

        long now = Parser.JavaTimestampFromDateTime(DateTime.Now);
        if ((now - UserInfoService.GetUserInfo().LastFeverTime) / 1000f >= interval * feverFactor)
        {
            StartFever(room);
        }
    }

    /// <summary>
    /// The fever starts with its animation and the confirm dialog, which offers the share; when
    /// that dialog closes by itself, it records the time and cancels the fever.
    /// </summary>
    void StartFever(RoomManager room)
    {
        IsFeverTime = true;
        remainFeverTime = FEVER_TIME;

        GameConfig config = SingletonMono<GameConfig>.Instance;
        config.feverTimeTimes++;
        config.Save("fever_time_times", config.feverTimeTimes);

        room.ShowFeverAnim(false);
        UIManager.Instance.ShowDialog(DialogName.UIFeverConfirm);
    }

    public void CancelFeverTime()
    {
        IsFeverTime = false;
        remainFeverTime = 0;
        DrawFeverFactor();

        if (UserInfoUI.Instance != null)
        {
            UserInfoUI.Instance.UpdateFeverTime(0);
        }
        RoomManager room = CurrentRoom();
        if (room != null)
        {
            room.HideFeverAnim();
        }

        // The ended fevers are counted for the review prompt: in a room it asks at once, elsewhere
        // when the next room has loaded, as after a room move.
        GameConfig config = SingletonMono<GameConfig>.Instance;
        if (config.EndFeverTimes() >= config.reviewEndFeverTime && !config.dontShowReview && !config.isReviewed)
        {
            if (room != null)
            {
                UIManager.Instance.ShowDialog(DialogName.UIReview, "End Fever Time");
            }
            else
            {
                showReview = true;
            }
        }
    }
    #endregion

    #region Festival
    /// <summary>
    /// A festival goes on from the time saved with the player (the festival item's, or what was left
    /// before a restart), or else lasts the item's full time.
    /// </summary>
    public void StartFestival()
    {
        UserInfo userInfo = UserInfoService.GetUserInfo();
        festivalTime = userInfo.RemainFestivalTime > 0 ? userInfo.RemainFestivalTime : UserInfoService.FESTIVAL_TIME;
        festivalCount = Mathf.CeilToInt(festivalTime);
        SaveFestival();
    }

    void SaveFestival()
    {
        UserInfo userInfo = UserInfoService.GetUserInfo();
        userInfo.RemainFestivalTime = festivalCount;
        UserInfoService.SaveUserInfo(userInfo);
    }

    /// <summary>
    /// The festival's time runs in the festival room; when it is over, the festival item is used
    /// up, its creatures go and the player goes back to the main room.
    /// </summary>
    void UpdateFestival(float delta, RoomManager room)
    {
        if (festivalCount <= 0 || room == null || Navigator.CurrentScene != Scene.RoomFestival)
        {
            return;
        }

        festivalTime -= delta;
        festivalCount = Mathf.Max(0, Mathf.CeilToInt(festivalTime));
        if (UserInfoUI.Instance != null)
        {
            UserInfoUI.Instance.UpdateFestivalTime(festivalTime);
        }
        if (festivalCount > 0)
        {
            return;
        }

        UserInfo userInfo = UserInfoService.GetUserInfo();
        userInfo.IsBoughtFestival = false;
        userInfo.RemainFestivalTime = 0;
        UserInfoService.SaveUserInfo(userInfo);

        RoomCounter counter = GetCounter(RoomType.FESTIVAL);
        if (counter != null)
        {
            counter.CurrentTsuNum = 0;
            counter.CurrentTsuTime = 0;
            Save(counter);
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("百鬼夜行はおしまい！\nお部屋にもどるよ", BackToRoomMain, 0.25f));
    }

    void BackToRoomMain()
    {
        Navigator.LoadScene(Scene.RoomMain);
    }
    #endregion

    /// <summary>
    /// The counters' times and the festival's are kept when the game goes to the background.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            return;
        }
        foreach (RoomCounter counter in counters)
        {
            Save(counter);
        }
        if (festivalCount > 0)
        {
            SaveFestival();
        }
    }

    void OnApplicationQuit()
    {
        OnApplicationPause(true);
    }

    /// <summary>
    /// Morning from 5 to 10 o'clock, noon to 16, evening to 19, night until 5.
    /// </summary>
    public static TimeOfDay GetTime()
    {
        int hour = DateTime.Now.Hour;
        if (hour >= 5 && hour < 10)
        {
            return TimeOfDay.MORNING;
        }
        if (hour >= 10 && hour < 16)
        {
            return TimeOfDay.NOON;
        }
        if (hour >= 16 && hour < 19)
        {
            return TimeOfDay.EVENING;
        }
        return TimeOfDay.NIGHT;
    }
}
