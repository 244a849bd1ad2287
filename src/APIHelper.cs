/*
 * Sends one encrypted JSON POST to the game backend for each helper component and hands the parsed
 * reply, or null, to a callback. Subclasses build an APIRequest and run sendRequest as a
 * coroutine. It may first wait for a session fetch. It then builds headers from the shared static
 * currentSession, serializes and encrypts the parameters, and polls the WWW each frame while
 * CheckTimeout races it. The request object picks the response type through getResponse, and
 * newInstanceCarrier supplies the GameObject each helper lives on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class APIHelper : MonoBehaviour
{

    private const float TIME_OUT = 10f;

    /// <summary>
    /// Shared by every helper instance and read into x-sessionid whenever headers are built; while
    /// it is empty, sendRequest fetches a session first for most request types.
    /// </summary>
    public static string currentSession = string.Empty;
    private GameObject carrier = null;
    public APIRequest request;
    public APIResponse response;
    /// <summary>
    /// Holds the JSON text first, then is overwritten with the encrypted Base64 form that is
    /// actually posted.
    /// </summary>
    string postParams;

    /// <summary>
    /// A new Hashtable is built on every call, so x-sessionid reflects currentSession at the moment
    /// of the request.
    /// </summary>
    public Hashtable getConnectionHeaders()
    {
        Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "text/plain");
        headers.Add("x-appversion", "1.0.0");
        headers.Add("x-appid", "jp.belvoto.tsukumon3d.adr");
        headers.Add("x-devicetype", "ANDROID");
        headers.Add("Accept-Language", "en-us");
        headers.Add("x-sessionid", currentSession);
        headers.Add("User-Agent", UserAgentService.Instance.GetUserAgent());
        return headers;
    }

    public IEnumerator sendRequest(APIRequest req, System.Action<APIResponse> res)
    {
        request = req;
        Logger.d("_" + APIGetSessionId.userId);
        // The user ID, session and startup helpers skip this fetch, so they can run before any
        // session exists without starting another fetch from inside themselves.
        if (string.IsNullOrEmpty(currentSession) && !string.IsNullOrEmpty(APIGetSessionId.userId) && !(this is APIHelperGetUserID) && !(this is APIHelperGetSessionId) && !(this is APIHelperCheckStartUp))
        {
            yield return StartCoroutine(APIGetSessionId.newInstance().GetSessionId());
        }
        // Built after the session wait so x-sessionid reads currentSession as it stands once that
        // coroutine ends.
        Hashtable connectHeaders = getConnectionHeaders();

        if (request.getRequestParameters() == null)
        {
            postParams = "{}";
        }
        else
        {
            postParams = MiniJSON.Json.Serialize(request.getRequestParameters());
        }

        string apiURL = "https://api.game-backend.example" + request.getRequestURL();
        Logger.d("[PostData]: " + postParams + " =>>>>> request: " + apiURL);
        // Encrypted with the same DeviceBinding key that later decrypts the reply.
        postParams = SecurityService.EncryptStringToBase64(postParams, DeviceBinding.GetKeyAPI());
        Logger.d("<color=green>Send data at:</color><color=red> " + Time.realtimeSinceStartup + "</color> " + apiURL + "  --postData: " + postParams);
        bool isTimeouted = false;
        WWW w = new WWW(apiURL, System.Text.Encoding.UTF8.GetBytes(postParams), connectHeaders);

        // CheckTimeout keeps running after the request finishes; it then finds isDone true and
        // does nothing. For example, a reply at 4 s ends the loop, and the check at 10 s is a
        // no-op.
        StartCoroutine(this.CheckTimeout(w, () =>
        {
            isTimeouted = true;
        }));

        while (!isTimeouted && !w.isDone)
        {
        	yield return new WaitForEndOfFrame();
        }
        // A timeout and a transport error both reach the caller as a null response.
        if (isTimeouted)
        {
            // Disposing aborts the request and frees its connection and buffers.
            w.Dispose();
            res(null);
            yield break;
        }
        if (w.error != null && w.error != "")
        {
            Logger.d(w.error);
            res(null);
        }

        else
        {

            Logger.d("<color=green>Receive data at:</color><color=red> " + Time.realtimeSinceStartup + "</color> Responese string: " + w.text);

            string textResponse = SecurityService.DecryptStringFromBase64(w.text, DeviceBinding.GetKeyAPI());
            Logger.d(">>>>>> [Responese string]: " + textResponse);
            // The response type comes from the request's getResponse override; the base APIRequest
            // returns null, which would make parseResponse throw here.
            response = request.getResponse();
            response.parseResponse(textResponse);
            // res receives the object whatever parseResponse returned, so the outcome is visible
            // only through isSuccess and getErrorMsg.
            res(response);
        }
        w.Dispose();
    }

    /// <summary>
    /// Creates an empty GameObject in the active scene, named api plus a random float such as
    /// api4213.7; names can repeat and nothing here looks them up.
    /// </summary>
    public static GameObject newInstanceCarrier()
    {
        float rnd = UnityEngine.Random.Range(1f, 100000f);

        GameObject o = new GameObject();
        o.name = "api" + rnd;

        return o;
    }

    /// <summary>
    /// WaitForSeconds counts scaled game time, so the 10 s limit stretches when Time.timeScale is
    /// below 1 and never fires while it is 0.
    /// </summary>
    private IEnumerator CheckTimeout( WWW w, System.Action callback)
    {
        yield return new WaitForSeconds(TIME_OUT);
        if (!w.isDone)
        {
            Logger.d("Time out API " + w.url);
            callback();
        }
    }

}
