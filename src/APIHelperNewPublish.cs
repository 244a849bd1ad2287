/*
 * Asks for resource data newer than a given segment key on a throwaway carrier, then destroys it
 * once the callback has run.
 */
using UnityEngine;
using System.Collections;

public class APIHelperNewPublish : APIHelper
{

    public static APIHelperNewPublish newInstance()
    {

        return APIHelper.newInstanceCarrier().AddComponent<APIHelperNewPublish>();

    }
    public IEnumerator callAPI(long id, System.Action<APIResponseNewPublish> response)
    {

        APIRequestNewPublish req = new APIRequestNewPublish();
        // The id is sent under the key segment_key.
        req.setLastUpdate(id);
        yield return StartCoroutine(sendRequest(req, (value) =>

        {

            response((APIResponseNewPublish)value);

        }));

        Destroy(this.gameObject);

    }
}
