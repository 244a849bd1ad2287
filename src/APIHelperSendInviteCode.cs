/*
 * Submits an invitation code on a throwaway carrier, hands the typed reply or null to the caller,
 * then destroys the carrier.
 */
using UnityEngine;
using System.Collections;

public class APIHelperSendInviteCode : APIHelper
{
    public static APIHelperSendInviteCode newInstance()
    {

        return APIHelper.newInstanceCarrier().AddComponent<APIHelperSendInviteCode>();

    }
    public IEnumerator callAPI(string code, System.Action<APIResponseSendInviteCode> response)

    {

        APIRequestSendInviteCode req = new APIRequestSendInviteCode();

        req.setInviteCode(code);

        yield return StartCoroutine(sendRequest(req, (value) =>

        {

            response((APIResponseSendInviteCode)value);

        }));

        Destroy(this.gameObject);

    }

}
