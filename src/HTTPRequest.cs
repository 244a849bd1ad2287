// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HTTPRequest : MonoBehaviour
{
    public IEnumerator WWWPOST(string url, string postData, Hashtable headers, Action<string, byte[]> onSuccess, Action<string> onError)
    {
        throw new NotImplementedException();
    }
}
