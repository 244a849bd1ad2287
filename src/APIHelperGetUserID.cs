/*
 * Requests a user ID from three device identifiers on a carrier that survives scene loads, then
 * destroys the carrier after the callback runs.
 */
using UnityEngine;
using System.Collections;

public class APIHelperGetUserID : APIHelper
{
    public static APIHelperGetUserID newInstance()
    {

        return APIHelper.newInstanceCarrier().AddComponent<APIHelperGetUserID>();

    }

    /// <summary>
    /// Without this, a scene load would destroy the carrier and stop the request coroutine.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }


    public IEnumerator callAPI(string deviceId, string serialNo, string imei, System.Action<APIResponseGetUserID> response)

    {

        APIRequestGetUserID req = new APIRequestGetUserID();
        // Each key is added once to a fresh request; adding the same key again would throw.
        req.setRequestParameter("android_id", deviceId);
        req.setRequestParameter("serial_number", serialNo);
        req.setRequestParameter("imei", imei);
        yield return StartCoroutine(sendRequest(req, (value) =>

        {

            response((APIResponseGetUserID)value);

        }));

        Destroy(this.gameObject);

    }

}
