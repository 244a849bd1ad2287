/*
 * Requests a session for a user ID and signature on a throwaway carrier; sendRequest exempts this
 * helper from its own session fetch, so it never waits on itself.
 */
using UnityEngine;
using System.Collections;

public class APIHelperGetSessionId : APIHelper
{
    public static APIHelperGetSessionId newInstance()

    {

        return APIHelper.newInstanceCarrier().AddComponent<APIHelperGetSessionId>();

    }
    public IEnumerator callAPI(string userId, string sig, System.Action<APIResponseGetSessionId> response)

    {

        APIRequestGetSessionId req = new APIRequestGetSessionId();

        req.setUserId(userId);

        req.setSig(sig);

        // value is null after a timeout or error, and otherwise is the object
        // APIRequestGetSessionId.getResponse created, so the cast holds.
        yield return StartCoroutine(sendRequest(req, (value) =>

        {

            response((APIResponseGetSessionId)value);

        }));

        Destroy(this.gameObject);

    }

}
