/*
 * Uploads a caller-supplied dictionary to the app-data sync endpoint on a carrier that survives
 * scene loads, then destroys it after the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class APIHelperSyncData : APIHelper
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public static APIHelperSyncData newInstance()
    {
        return APIHelper.newInstanceCarrier().AddComponent<APIHelperSyncData>();
    }
    public IEnumerator callAPI(Dictionary<string, object> data, System.Action<APIResponseSyncData> response)
    {
        APIRequestSyncData req = new APIRequestSyncData();
        // Copies each entry into the request; a null dictionary throws before anything is sent.
        req.setData(data);
        yield return StartCoroutine(sendRequest(req, (value) =>
        {
            response((APIResponseSyncData)value);
        }));

        Destroy(this.gameObject);
    }
}
