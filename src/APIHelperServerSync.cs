/*
 * Posts a version string to the server-data sync endpoint on a carrier kept across scene loads, so
 * a scene change does not end the request.
 */
using UnityEngine;
using System.Collections;

public class APIHelperServerSync : APIHelper
{
    public static APIHelperServerSync newInstance()
    {

        return APIHelper.newInstanceCarrier().AddComponent<APIHelperServerSync>();

    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }


    public IEnumerator callAPI(string version, System.Action<APIResponseServerSync> response)

    {

        APIRequestServerSync req = new APIRequestServerSync();
        // The version travels as the only parameter, under the key version.
        req.setRequestParameter("version", version);
        yield return StartCoroutine(sendRequest(req, (value) =>

        {

            response((APIResponseServerSync)value);

        }));

        Destroy(this.gameObject);

    }

}
