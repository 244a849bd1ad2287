using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Creatures (TSUKUMON master rows), the player's catches (USER_TSUKUMON) and the album photos
/// (ALBUM_ITEM, files in persistentDataPath/album). A creature is unlocked from its Level on, or
/// when it is in the player's LastUnlockedTsukumon (the new ones, not caught since).
/// </summary>
public static class TsukumonService
{
    public static Tsukumon GetTsukumon(int id)
    {
        return CRUDFactory.GetCRUDByModel<Tsukumon>().FindById(id);
    }

    public static UserTsukumon GetUserTsukumon(int id)
    {
        return CRUDFactory.GetCRUDByType<UserTsukumonCrud>().FindById(id);
    }

    /// <summary>
    /// The unlocked creatures of a room, or of every room for RoomType.NONE.
    /// </summary>
    public static List<Tsukumon> GetUnlockedTsukumons(RoomType room)
    {
        UserInfo u = UserInfoService.GetUserInfo();
        return CRUDFactory.GetCRUDByModel<Tsukumon>().GetAll().FindAll(t =>
            (room == RoomType.NONE || t.Room == room) && (t.Level <= u.Level || u.LastUnlockedTsukumon.Contains(t.Id)));
    }

    /// <summary>
    /// A random unlocked creature of the room for a normal spawn: not one of the new ones (they
    /// come through GetLastUnlockedTsukumon) unless there is nothing else, and one never caught
    /// first. Null when the room has none.
    /// </summary>
    public static Tsukumon RandomTsukumonInLevel(RoomType room)
    {
        List<int> newIds = UserInfoService.GetUserInfo().LastUnlockedTsukumon;
        List<Tsukumon> all = GetUnlockedTsukumons(room);
        List<Tsukumon> list = all.FindAll(t => !newIds.Contains(t.Id));
        if (list.Count == 0)
        {
            list = all;
        }
        List<Tsukumon> neverCaught = list.FindAll(t => GetUserTsukumon(t.Id) == null);
        if (neverCaught.Count > 0)
        {
            list = neverCaught;
        }
        return Random(list);
    }

    /// <summary>
    /// A random unlocked creature of any room; the new ones only with includeNew.
    /// </summary>
    public static Tsukumon RandomUnlockedTsukumon(bool includeNew)
    {
        List<int> newIds = UserInfoService.GetUserInfo().LastUnlockedTsukumon;
        return Random(GetUnlockedTsukumons(RoomType.NONE).FindAll(t => includeNew || !newIds.Contains(t.Id)));
    }

    static Tsukumon Random(List<Tsukumon> list)
    {
        return list.Count == 0 ? null : list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// The unlocked creature of the highest level.
    /// </summary>
    public static Tsukumon GetLastedTsukumon()
    {
        Tsukumon last = null;
        foreach (Tsukumon t in GetUnlockedTsukumons(RoomType.NONE))
        {
            if (last == null || t.Level > last.Level || (t.Level == last.Level && t.Id > last.Id))
            {
                last = t;
            }
        }
        return last;
    }

    /// <summary>
    /// One more catch of the creature; the first one puts it in the collection, marked new.
    /// </summary>
    public static void UpdateHuntedTimes(int id)
    {
        UserTsukumon ut = GetUserTsukumon(id);
        if (ut == null)
        {
            ut = new UserTsukumon(id);
            ut.ShowInCollection = true;
        }
        ut.HuntedTimes++;
        ut.IsNew = ut.HuntedTimes == 1;
        CRUDFactory.GetCRUDByType<UserTsukumonCrud>().Insert(ut);
    }

    /// <summary>
    /// How many different creatures have been caught.
    /// </summary>
    public static int GetHuntedNum()
    {
        return CRUDFactory.GetCRUDByType<UserTsukumonCrud>().GetAll().FindAll(t => t.HuntedTimes > 0).Count;
    }

    public static List<UserTsukumon> GetTsukumonCollection()
    {
        return CRUDFactory.GetCRUDByType<UserTsukumonCrud>().GetAll().FindAll(t => t.ShowInCollection);
    }

    /// <summary>
    /// Caught at least once (it has a USER_TSUKUMON row).
    /// </summary>
    public static bool IsTsukumonUnlocked(int id)
    {
        return GetUserTsukumon(id) != null;
    }

    public static bool IsShowInCollection(int id)
    {
        UserTsukumon ut = GetUserTsukumon(id);
        return ut != null && ut.ShowInCollection;
    }

    /// <summary>
    /// A photo record with the next free id, not stored yet.
    /// </summary>
    public static AlbumItem NewAlbumItem(string fileName, string capturedDate)
    {
        int id = 1;
        foreach (AlbumItem a in GetAlbumItems())
        {
            id = Mathf.Max(id, a.Id + 1);
        }
        return new AlbumItem(id, fileName, capturedDate);
    }

    public static void InsertNewAlbumItem(AlbumItem item)
    {
        CRUDFactory.GetCRUDByModel<AlbumItem>().Insert(item);
    }

    /// <summary>
    /// Removes the photo's row and its file.
    /// </summary>
    public static void DeleteAlbumItem(int id)
    {
        AlbumItem item = GetAlbumItem(id);
        if (item == null)
        {
            return;
        }
        string path = Path.Combine(Path.Combine(Application.persistentDataPath, "album"), item.FileName);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        CRUDFactory.GetCRUDByModel<AlbumItem>().Delete(id);
    }

    public static AlbumItem GetAlbumItem(int id)
    {
        return CRUDFactory.GetCRUDByModel<AlbumItem>().FindById(id);
    }

    /// <summary>
    /// The photos in the order they were saved (by id).
    /// </summary>
    public static List<AlbumItem> GetAlbumItems()
    {
        List<AlbumItem> items = CRUDFactory.GetCRUDByModel<AlbumItem>().GetAll();
        items.Sort((a, b) => a.Id.CompareTo(b.Id));
        return items;
    }
}
