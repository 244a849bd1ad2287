/*
 * Extracts the session ID from a session reply and keeps the raw JSON in dataJson when the base
 * parse fails.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponseGetSessionId: APIResponse
{
    public string sessionId;
    private bool checkCallback = false;
    public Dictionary<string, object> dataJson;

    public APIResponseGetSessionId()
    {
    }

    public string getSessionId()
    {
        return sessionId;
    }

    public override bool parseResponse(string json)

    {

        if (!base.parseResponse(json))
        {
            if (!string.IsNullOrEmpty(json))
            {
                dataJson = Json.Deserialize(json) as Dictionary<string, object>;

            }

            return false;

        }

        // For statuses 503 and 423, and for others outside 200 and 426, isSuccess is false, so
        // sessionId stays null while the method still returns true.
        if (isSuccess())
        {
            // After a 200 reply responseJson is the inner data; a 426 reply has no session_id and
            // leaves sessionId null.
            sessionId = Parser.GetString(responseJson, "session_id");
        }

        responseJson = null;

        return true;


    }
}
