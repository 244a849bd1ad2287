/*
 * Parses a decrypted reply whose JSON object carries a status string and, on success, a data
 * object. A return of true means the text was a JSON object; the success flag is set only for
 * status 200 or 426. Status 426 feeds UpdateHandler, which can load the Top scene. It also records
 * a forced-update action in static fields shared by every response.
 */
using System.Collections.Generic;
using UnityEngine;

public class APIResponse
{
    public const string TITLE = "title";
    public const string MESSAGE = "message";
    public const string ACTION = "action";
    public const string IS_FORCE_UPDATE = "is_force_update";
    public const string TYPE = "type";
    public const string URL = "url";
    public const string ACTION_TYPE = "action_type";
    public const string ACTION_TEXT = "action_text";
    public const string ACTION_LINK = "action_link";

    /// <summary>
    /// After a 200 reply this holds only the inner data object; after other statuses it holds the
    /// whole reply.
    /// </summary>
    protected Dictionary<string, object> responseJson;
    public string responseStatus;
    /// <summary>
    /// Once set, UpdateHandler ignores later replies until CheckForceUpdate clears it.
    /// </summary>
    public static bool isForcingUpdate = false;
    protected string errorMsg;
    protected bool success;
    public static string actionUrl = string.Empty;

    public string getErrorMsg()
    {
        return errorMsg;
    }

    public bool isSuccess()
    {
        return success;
    }

    public virtual bool parseResponse(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            this.errorMsg = "Json string is null or empty";
            return false;
        }
        // A reply that parses to a non-object, such as an array, makes this cast throw instead of
        // reaching the else branch.
        this.responseJson = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json);
        this.success = false;
        if (this.responseJson != null)
        {
            this.responseStatus = Parser.GetString(this.responseJson, "status", string.Empty);
            if (this.responseStatus == "200")
            {
                this.responseJson = Parser.GetDict(this.responseJson, "data");
                this.success = true;
                return true;
            }
            if (this.responseStatus == "426")
            {
               
                UpdateHandler(responseJson);

                this.success = true;
                return true;
            }
            // Statuses 503 and 423 return true with success false and errorMsg unset.
            if (this.responseStatus == "503")
            {
                return true;
            }
            if (this.responseStatus == "423")
            {
                return true;
            }
            // Any other status keeps success false and takes errorMsg from the reply's message
            // field.
            errorMsg = Parser.GetString(this.responseJson, MESSAGE, string.Empty);
            return true;
        }
        else
        {
            this.errorMsg = "Cannot convert json string to json object";
        }

        Logger.d(this.errorMsg);
        return false;
    }

    public static void UpdateHandler(Dictionary<string, object> responseJson)
    {
        if (isForcingUpdate)
            return;

        // Example: a reply with is_force_update true, seen outside the Top scene, loads Top, sets
        // the flag and stores the action field in actionUrl.
        if (Parser.GetBool(responseJson, IS_FORCE_UPDATE))
        {
            if(Navigator.CurrentScene != Scene.Top)
            {
                Navigator.LoadScene(Scene.Top);
            }

            isForcingUpdate = true;

            actionUrl = Parser.GetString(responseJson, ACTION, string.Empty);
        }
    }

    public static void CheckForceUpdate(Dictionary<string, object> responseJson)
    {
        // Clears the flag first so this reply is evaluated even after an earlier forced update.
        isForcingUpdate = false;
        UpdateHandler(responseJson);
    }
}
