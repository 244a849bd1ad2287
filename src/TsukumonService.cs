// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class TsukumonService
{
    public static void DeleteAlbumItem(int id)
    {
        throw new NotImplementedException();
    }

    public static AlbumItem GetAlbumItem(int id)
    {
        throw new NotImplementedException();
    }

    public static List<AlbumItem> GetAlbumItems()
    {
        throw new NotImplementedException();
    }

    public static int GetHuntedNum()
    {
        throw new NotImplementedException();
    }

    public static Tsukumon GetLastedTsukumon()
    {
        throw new NotImplementedException();
    }

    public static Tsukumon GetTsukumon(int id)
    {
        throw new NotImplementedException();
    }

    public static List<UserTsukumon> GetTsukumonCollection()
    {
        throw new NotImplementedException();
    }

    public static UserTsukumon GetUserTsukumon(int id)
    {
        return CRUDFactory.GetCRUDByType<UserTsukumonCrud>().FindById(id);
    }

    public static void InsertNewAlbumItem(AlbumItem item)
    {
        throw new NotImplementedException();
    }

    public static bool IsShowInCollection(int id)
    {
        throw new NotImplementedException();
    }

    public static bool IsTsukumonUnlocked(int id)
    {
        throw new NotImplementedException();
    }

    public static AlbumItem NewAlbumItem(string fileName, string capturedDate)
    {
        throw new NotImplementedException();
    }

    public static Tsukumon RandomTsukumonInLevel(RoomType room)
    {
        throw new NotImplementedException();
    }

    public static Tsukumon RandomUnlockedTsukumon(bool includeNew)
    {
        throw new NotImplementedException();
    }

    public static void UpdateHuntedTimes(int id)
    {
        throw new NotImplementedException();
    }
}
