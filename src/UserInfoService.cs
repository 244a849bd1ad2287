// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class UserInfoService
{
    static UserInfoCrud Crud()
    {
        return CRUDFactory.GetCRUDByType<UserInfoCrud>();
    }

    public static void CachePoint(int point)
    {
        throw new NotImplementedException();
    }

    public static PointPackage GetBuyAlbumPagePackage(PointPackageType type)
    {
        throw new NotImplementedException();
    }

    public static List<PointPackage> GetCoinpackages(PointPackageType type)
    {
        throw new NotImplementedException();
    }

    public static PointPackage GetCoinpackagesById(string packageId)
    {
        throw new NotImplementedException();
    }

    public static int GetCurrentPoint()
    {
        UserInfo u = GetUserInfo();
        return u == null ? 0 : u.Point;
    }

    public static string GetCurrentVersionGift()
    {
        return StorageHelper.GetVersionServerData().ToString();
    }

    public static string GetIdString()
    {
        UserInfo u = GetUserInfo();
        return u == null || u.UserID == null ? string.Empty : u.UserID;
    }

    public static DateTime GetLastTimeBuyFestival()
    {
        throw new NotImplementedException();
    }

    public static int GetLastUnlockedTsukumon(RoomType room)
    {
        throw new NotImplementedException();
    }

    public static int GetMaxTsukumonNumAtCurrentLevel(RoomType room)
    {
        throw new NotImplementedException();
    }

    public static int GetNewTsukumonNum(RoomType room)
    {
        throw new NotImplementedException();
    }

    public static PlayerLevel GetNextLevel()
    {
        throw new NotImplementedException();
    }

    public static UserInfo GetUserInfo()
    {
        return Crud().FindById(1);
    }

    public static LevelUpResult LevelUp()
    {
        throw new NotImplementedException();
    }

    public static void ReceiveFestivalItem()
    {
        throw new NotImplementedException();
    }

    public static void SaveCurrentVersionGift(string version)
    {
        StorageHelper.StoreVersionServerData(long.Parse(version));
    }

    public static void SaveUserInfo(UserInfo userInfo, bool record = true)
    {
        Crud().Insert(userInfo, record);
    }

    public static void SetLastBuyFestival(DateTime time)
    {
        throw new NotImplementedException();
    }

    public static void SetLastFeverTime()
    {
        throw new NotImplementedException();
    }

    public static void SetMagicId(int magicId)
    {
        throw new NotImplementedException();
    }

    public static void SetUseRadar(bool use, SubItemType subType)
    {
        throw new NotImplementedException();
    }

    public static void UpdateLastUnlockedTsukumon(int tsukumonId)
    {
        throw new NotImplementedException();
    }

    public static void UpdatePoint(long delta)
    {
        throw new NotImplementedException();
    }
}
