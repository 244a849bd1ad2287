using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Gets a session for the stored user: signs userId and deviceId with the API key, calls
/// getsession and keeps the session in APIHelper.currentSession. A failure leaves it as it was.
/// </summary>
public class APIGetSessionId
{
    public static string userId = string.Empty;
    public static string deviceId = string.Empty;

    public static APIGetSessionId newInstance()
    {
        return new APIGetSessionId();
    }

    /// <summary>
    /// The signature is the hex SHA-256 of userId, deviceId and the API key, joined.
    /// </summary>
    private static string Sig()
    {
        byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(userId + deviceId + DeviceBinding.GetKeyAPI()));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    public IEnumerator GetSessionId()
    {
        APIHelperGetSessionId helper = APIHelperGetSessionId.newInstance();
        yield return helper.StartCoroutine(helper.callAPI(userId, Sig(), (response) =>
        {
            if (response != null && response.isSuccess() && !string.IsNullOrEmpty(response.getSessionId()))
            {
                APIHelper.currentSession = response.getSessionId();
            }
        }));
    }
}
