using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's row (USER_INFO, id 1) and what follows from it: points, levels, the creatures
/// unlocked by level, the festival, fever and item flags, and the shop's point packages. Every write
/// goes through UserInfoCrud, so it is queued as a UserDataChange unless record is false.
/// </summary>
public static class UserInfoService
{
    /// <summary>
    /// Seconds of festival time the daily festival item gives: the ten minutes the confirm dialog tells of.
    /// </summary>
    public const int FESTIVAL_TIME = 600;

    static UserInfoCrud Crud()
    {
        return CRUDFactory.GetCRUDByType<UserInfoCrud>();
    }

    public static UserInfo GetUserInfo()
    {
        return Crud().FindById(1);
    }

    public static void SaveUserInfo(UserInfo userInfo, bool record = true)
    {
        Crud().Insert(userInfo, record);
    }

    public static int GetCurrentPoint()
    {
        UserInfo u = GetUserInfo();
        return u == null ? 0 : u.Point;
    }

    public static string GetIdString()
    {
        UserInfo u = GetUserInfo();
        return u == null || u.UserID == null ? string.Empty : u.UserID;
    }

    /// <summary>
    /// The version of the server's gifts (sync_server_data) already applied; "0" before any.
    /// </summary>
    public static string GetCurrentVersionGift()
    {
        return StorageHelper.GetVersionServerData().ToString();
    }

    public static void SaveCurrentVersionGift(string version)
    {
        StorageHelper.StoreVersionServerData(long.Parse(version));
    }

    public static void UpdatePoint(long delta)
    {
        UserInfo u = GetUserInfo();
        u.Point = (int)(u.Point + delta);
        SaveUserInfo(u);
    }

    /// <summary>
    /// Adds the points of one collected point sprite.
    /// </summary>
    public static void CachePoint(int point)
    {
        UpdatePoint(point);
    }

    /// <summary>
    /// The level after the player's, or null at the last level.
    /// </summary>
    public static PlayerLevel GetNextLevel()
    {
        return CRUDFactory.GetCRUDByModel<PlayerLevel>().FindById(GetUserInfo().Level + 1);
    }

    /// <summary>
    /// Pays the next level's LvupPoint out of the points (the rest is kept) and rises one level; the
    /// creatures met from that level on become new (LastUnlockedTsukumon). The result tells whether a
    /// creature came and whether the main room or another room now holds more at once. Without
    /// enough points nothing changes.
    /// </summary>
    public static LevelUpResult LevelUp()
    {
        UserInfo u = GetUserInfo();
        PlayerLevel next = GetNextLevel();
        if (next == null || u.Point < next.LvupPoint)
        {
            return LevelUpResult.NONE;
        }
        RoomType[] rooms = { RoomType.ROOM_MAIN, RoomType.ROOM_KITCHEN, RoomType.ROOM_ENTRANCE };
        int[] before = new int[rooms.Length];
        for (int i = 0; i < rooms.Length; i++)
        {
            before[i] = GetMaxTsukumonNumAtCurrentLevel(rooms[i]);
        }

        u.Point -= next.LvupPoint;
        u.Level = next.Id;
        bool newTsukumon = false;
        foreach (Tsukumon t in CRUDFactory.GetCRUDByModel<Tsukumon>().GetAll())
        {
            if (t.Level == u.Level && !u.LastUnlockedTsukumon.Contains(t.Id) && TsukumonService.GetUserTsukumon(t.Id) == null)
            {
                u.LastUnlockedTsukumon.Add(t.Id);
                newTsukumon = true;
            }
        }
        SaveUserInfo(u);

        if (GetMaxTsukumonNumAtCurrentLevel(rooms[0]) > before[0])
        {
            return LevelUpResult.NEW_TSUKUMON_MAXNUM;
        }
        for (int i = 1; i < rooms.Length; i++)
        {
            if (GetMaxTsukumonNumAtCurrentLevel(rooms[i]) > before[i])
            {
                return LevelUpResult.NEW_TSUKUMON_ROOM_MAXNUM;
            }
        }
        return newTsukumon ? LevelUpResult.NEW_TSUKUMON : LevelUpResult.NONE;
    }

    /// <summary>
    /// How many creatures the room holds at once: the creatures unlocked there, at most the level's
    /// MaxTsukumonNum. 0 for a room no creature lives in (the festival counter keeps its own).
    /// </summary>
    public static int GetMaxTsukumonNumAtCurrentLevel(RoomType room)
    {
        PlayerLevel level = CRUDFactory.GetCRUDByModel<PlayerLevel>().FindById(GetUserInfo().Level);
        int num = TsukumonService.GetUnlockedTsukumons(room).Count;
        return level == null ? num : Mathf.Min(num, level.MaxTsukumonNum);
    }

    /// <summary>
    /// How many creatures of the room are new (unlocked and not caught since).
    /// </summary>
    public static int GetNewTsukumonNum(RoomType room)
    {
        return NewTsukumonIds(room).Count;
    }

    /// <summary>
    /// One of the room's new creatures, at random; 0 when it has none.
    /// </summary>
    public static int GetLastUnlockedTsukumon(RoomType room)
    {
        List<int> ids = NewTsukumonIds(room);
        return ids.Count == 0 ? 0 : ids[UnityEngine.Random.Range(0, ids.Count)];
    }

    /// <summary>
    /// The new creature has been caught: it is no longer new.
    /// </summary>
    public static void UpdateLastUnlockedTsukumon(int tsukumonId)
    {
        UserInfo u = GetUserInfo();
        if (u.LastUnlockedTsukumon.Remove(tsukumonId))
        {
            SaveUserInfo(u);
        }
    }

    static List<int> NewTsukumonIds(RoomType room)
    {
        List<int> ids = new List<int>();
        foreach (int id in GetUserInfo().LastUnlockedTsukumon)
        {
            Tsukumon t = TsukumonService.GetTsukumon(id);
            if (t != null && t.Room == room)
            {
                ids.Add(id);
            }
        }
        return ids;
    }

    public static void SetUseRadar(bool use, SubItemType subType)
    {
        UserInfo u = GetUserInfo();
        u.UseRadar = use;
        u.RadarType = subType;
        SaveUserInfo(u);
    }

    public static void SetMagicId(int magicId)
    {
        UserInfo u = GetUserInfo();
        u.MagicId = magicId;
        SaveUserInfo(u);
    }

    public static void SetLastFeverTime()
    {
        UserInfo u = GetUserInfo();
        u.LastFeverTime = Parser.JavaTimestampFromDateTime(DateTime.Now);
        SaveUserInfo(u);
    }

    public static DateTime GetLastTimeBuyFestival()
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(GetUserInfo().LastTimeBuyFestival).LocalDateTime;
    }

    public static void SetLastBuyFestival(DateTime time)
    {
        UserInfo u = GetUserInfo();
        u.LastTimeBuyFestival = Parser.JavaTimestampFromDateTime(time);
        SaveUserInfo(u);
    }

    /// <summary>
    /// Gives the festival item with a full festival time. The shop offers it once a day (the day
    /// of LastTimeBuyFestival, which it sets first).
    /// </summary>
    public static void ReceiveFestivalItem()
    {
        UserInfo u = GetUserInfo();
        u.IsBoughtFestival = true;
        u.RemainFestivalTime = FESTIVAL_TIME;
        SaveUserInfo(u);
    }

    /// <summary>
    /// The platform's point packages, by Id (the album page package among them).
    /// </summary>
    public static List<PointPackage> GetCoinpackages(PointPackageType type)
    {
        List<PointPackage> packages = CRUDFactory.GetCRUDByModel<PointPackage>().GetAll().FindAll(p => p.Type == type);
        packages.Sort((a, b) => a.Id.CompareTo(b.Id));
        return packages;
    }

    public static PointPackage GetBuyAlbumPagePackage(PointPackageType type)
    {
        return GetCoinpackages(type).Find(p => p.PackageId.Contains("album"));
    }

    public static PointPackage GetCoinpackagesById(string packageId)
    {
        return CRUDFactory.GetCRUDByModel<PointPackage>().GetAll().Find(p => p.PackageId == packageId);
    }
}
