// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TimeManager : ManualSingletonMono<TimeManager>
{
    public int AdCounter;

    public bool IsFeverTime;

    public List<RoomCounter> counters;

    public int festivalCount;

    public RoomType lastRoom;

    public float remainMagicTime;

    public bool showAds;

    public bool showReview;

    public void CancelFeverTime()
    {
        throw new NotImplementedException();
    }

    public void StartFestival()
    {
        throw new NotImplementedException();
    }

    public void UpdateMaxSpawn()
    {
        throw new NotImplementedException();
    }

    public void UpdateRemainNumToHunt()
    {
        throw new NotImplementedException();
    }

    public static TimeOfDay GetTime()
    {
        throw new NotImplementedException();
    }
}
