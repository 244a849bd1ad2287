using UnityEngine;

/// <summary>
/// The device's ids, read from the Android plug-in, and the player's user id: SetUserID keeps it
/// for this run, StoreUserID keeps it in PlayerPrefs for the next; GetUserID gives the one of this
/// run, else the stored one (empty before the first registration).
/// </summary>
public class UserDataManager
{
    private const string USER_ID_KEY = "user_id";

    private static UserDataManager single;
    private string userId = string.Empty;

    public static UserDataManager instance
    {
        get
        {
            if (single == null)
            {
                single = new UserDataManager();
            }
            return single;
        }
    }

    public string GetAndroidId()
    {
        return AndroidInterface.Instance.GetDeviceInfo("android_id");
    }

    public string GetImei()
    {
        return AndroidInterface.Instance.GetDeviceInfo("imei");
    }

    public string GetSerialNo()
    {
        return AndroidInterface.Instance.GetDeviceInfo("serial_no");
    }

    public string GetUserID()
    {
        if (string.IsNullOrEmpty(userId))
        {
            userId = PlayerPrefs.GetString(USER_ID_KEY, string.Empty);
        }
        return userId;
    }

    public void SetUserID(string userId)
    {
        this.userId = userId;
    }

    public void StoreUserID(string userId)
    {
        PlayerPrefs.SetString(USER_ID_KEY, userId);
        PlayerPrefs.Save();
    }
}
