/*
 * Reads the startup-check reply, keeping the raw reply in dataJson when the base parse fails and
 * the inner data object in data on success.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class APIResponseCheckStartUp : APIResponse
{
    public Dictionary<string, object> dataJson;
    public Dictionary<string, object> data;
    public APIResponseCheckStartUp()
    {

    }

    public override bool parseResponse(string json)
    {
        if (!base.parseResponse(json))
        {
            // dataJson stays null when the text is empty or not a JSON object.
            if (!string.IsNullOrEmpty(json))
            {
                dataJson = Json.Deserialize(json) as Dictionary<string, object>;
            }
            return false;
        }

        if (isSuccess())
        {
            // The raw text is parsed again because, after a 200 reply, the base has already
            // swapped responseJson for the data object.
            var responseDict = Json.Deserialize(json) as Dictionary<string, object>;
            if (responseDict != null)
            {
                data = Parser.GetDict(responseDict, "data");
            }
        }

        responseJson = null;

        return true;
    }
}
