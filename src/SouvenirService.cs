// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class SouvenirService
{
    public static bool CanUnlockSouvenir(int tsukumonId)
    {
        throw new NotImplementedException();
    }

    public static Souvenir GetRandomUnlockedSouvenir(RoomType room)
    {
        throw new NotImplementedException();
    }

    public static int GetRemainTimesToUnlock(int tsukumonId)
    {
        throw new NotImplementedException();
    }

    public static Souvenir GetSouvenir(int id)
    {
        throw new NotImplementedException();
    }

    public static bool IsSouvenirUnlocked(int id)
    {
        throw new NotImplementedException();
    }

    public static bool IsUnlockedAllSouvenir()
    {
        throw new NotImplementedException();
    }

    public static void UnlockSouvenir(int id)
    {
        throw new NotImplementedException();
    }
}
