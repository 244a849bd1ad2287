/*
 * Runs the startup check on its own carrier; sendRequest exempts this helper from the session
 * fetch, so it can run before any session exists.
 */
using System;
using System.Collections;
using UnityEngine;

public class APIHelperCheckStartUp : APIHelper
{
    public static APIHelperCheckStartUp newInstance()
    {

        return APIHelper.newInstanceCarrier().AddComponent<APIHelperCheckStartUp>();
    }

    /// <summary>
    /// Keeps the carrier across scene loads so a scene change during the request does not end its
    /// coroutines.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public IEnumerator callAPI(Action<APIResponseCheckStartUp> response)
    {

        APIRequestCheckStartUp req = new APIRequestCheckStartUp();

        yield return StartCoroutine(sendRequest(req, (value) =>
        {
            response((APIResponseCheckStartUp) value);
        }));

        Destroy(gameObject);
    }
}
