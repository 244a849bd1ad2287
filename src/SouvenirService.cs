using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Souvenirs (SOUVENIR master rows) and the ones the player unlocked (USER_SOUVENIR). A creature's
/// souvenir (its UnlockSouvenirId) unlocks once the creature has been caught ConditionNum times.
/// </summary>
public static class SouvenirService
{
    public static Souvenir GetSouvenir(int id)
    {
        return CRUDFactory.GetCRUDByModel<Souvenir>().FindById(id);
    }

    public static bool IsSouvenirUnlocked(int id)
    {
        return CRUDFactory.GetCRUDByType<UserSouvenirCurd>().FindById(id) != null;
    }

    public static void UnlockSouvenir(int id)
    {
        if (!IsSouvenirUnlocked(id))
        {
            UserSouvenir us = new UserSouvenir();
            us.Id = id;
            CRUDFactory.GetCRUDByType<UserSouvenirCurd>().Insert(us);
        }
    }

    /// <summary>
    /// Catches of the creature still needed for its souvenir; 0 when it has none.
    /// </summary>
    public static int GetRemainTimesToUnlock(int tsukumonId)
    {
        Tsukumon t = TsukumonService.GetTsukumon(tsukumonId);
        Souvenir s = t == null ? null : GetSouvenir(t.UnlockSouvenirId);
        if (s == null)
        {
            return 0;
        }
        UserTsukumon ut = TsukumonService.GetUserTsukumon(tsukumonId);
        return Mathf.Max(0, s.ConditionNum - (ut == null ? 0 : ut.HuntedTimes));
    }

    /// <summary>
    /// True when the creature's souvenir is still locked and its catches have reached the condition.
    /// </summary>
    public static bool CanUnlockSouvenir(int tsukumonId)
    {
        Tsukumon t = TsukumonService.GetTsukumon(tsukumonId);
        return t != null && GetSouvenir(t.UnlockSouvenirId) != null && !IsSouvenirUnlocked(t.UnlockSouvenirId)
            && GetRemainTimesToUnlock(tsukumonId) == 0;
    }

    /// <summary>
    /// A random unlocked souvenir of the room, or null.
    /// </summary>
    public static Souvenir GetRandomUnlockedSouvenir(RoomType room)
    {
        List<Souvenir> list = CRUDFactory.GetCRUDByModel<Souvenir>().GetAll().FindAll(s => s.Room == room && IsSouvenirUnlocked(s.Id));
        return list.Count == 0 ? null : list[Random.Range(0, list.Count)];
    }

    public static bool IsUnlockedAllSouvenir()
    {
        List<Souvenir> all = CRUDFactory.GetCRUDByModel<Souvenir>().GetAll();
        return all.Count > 0 && all.TrueForAll(s => IsSouvenirUnlocked(s.Id));
    }
}
