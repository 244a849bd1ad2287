// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UserDataManager
{
    private static UserDataManager single;
    public static UserDataManager instance { get { if (single == null) single = new UserDataManager(); return single; } }

    public string GetAndroidId()
    {
        throw new NotImplementedException();
    }

    public string GetImei()
    {
        throw new NotImplementedException();
    }

    public string GetSerialNo()
    {
        throw new NotImplementedException();
    }

    public string GetUserID()
    {
        throw new NotImplementedException();
    }

    public void SetUserID(string userId)
    {
        throw new NotImplementedException();
    }

    public void StoreUserID(string userId)
    {
        throw new NotImplementedException();
    }
}
