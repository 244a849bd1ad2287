using UnityEngine;
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Posts a body through WWW and hands the reply to one of two callbacks: onSuccess with the reply's
/// text and bytes, onError with the error (a transport failure or an HTTP error status).
/// </summary>
public class HTTPRequest : MonoBehaviour
{
    public IEnumerator WWWPOST(string url, string postData, Hashtable headers, Action<string, byte[]> onSuccess, Action<string> onError)
    {
        WWW www = new WWW(url, Encoding.UTF8.GetBytes(postData), headers);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            onSuccess(www.text, www.bytes);
        }
        else
        {
            Logger.d("[HTTPRequest] " + url + ": " + www.error);
            onError(www.error);
        }
    }
}
