/*
 * Keeps one persistent push receiver and sends the device token to the server until a call
 * succeeds. Awake keeps the first object for each name across scene loads and destroys later
 * duplicates, and Start then renames it to NAME. When the token callback arrives, it stores the
 * token and starts sendTokenToServer. That coroutine retries the add-token API every 60 seconds
 * until it succeeds, and static flags make repeated or overlapping calls do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ServerPushManager : MonoBehaviour
{
    public static string NAME = "ServerPushManager";
    private static bool tokenSent = false;
    private static bool isSending = false;
    public static ServerPushManager instance = null;	
    
    private static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
    private string token;

    private void Awake()
    {
        // Only the first Awake sets instance; later ones leave it unchanged.
        if (instance == null) {
            instance = this;
        }
        
        DontDestroyOnLoad (gameObject);
        // Duplicates are matched by object name, and the cache is static, so a same-named object
        // in a later scene is destroyed before it can register.
        if (cache.ContainsKey (name)) {
            DestroyImmediate (gameObject);
            return;
        }
        cache [name] = gameObject;
    }
    
    void Start ()
    {
        // The cache key stays the name the object had in Awake, not NAME.
        gameObject.name = NAME;
    }
    
    public IEnumerator sendTokenToServer (string token)
    {
        // tokenSent blocks repeats after a success and isSending blocks a second loop while one
        // runs; both are static, so they apply across every instance.
        if (!tokenSent && !isSending) {
            Logger.d (" [ServerPushManager] sendTokenToServer : " + token);
            isSending = true;
            bool status = true;
            APIResponseAddToken response;
            while (status) {
                APIHelperAddToken addToken = APIHelperAddToken.newInstance ();
                // A fresh response is made on each pass, so a result from an earlier pass is never
                // reused.
                response = new APIResponseAddToken ();
                yield return StartCoroutine (addToken.callAPI (token, delegate(APIResponseAddToken value) {
                    response = value;
                }));
                
                // Every failure path, whether null, status 521 or anything else, waits 60 seconds
                // and retries with no attempt limit.
                if (response == null) {
                    yield return new WaitForSeconds (60.0f);
                } else if (response.isSuccess ()) {
                    //ServerResponseStatus.PS_SUCCESS: クライアントにとっては成功とする
                    //主な理由は端末IDの登録があるので落ちないほうが吉
                    status = false;
                    // Setting this makes every later call to sendTokenToServer return at once.
                    tokenSent = true;
                } else if (response.responseStatus == "521") {
                    //サーバが忙しい時は 60秒待機して再実行
                    yield return new WaitForSeconds (60.0f);
                } else {
                    //その他なら 60秒待機して再実行
                    yield return new WaitForSeconds (60.0f);
                }
            }
            isSending = false;
        }
    }

	
	private void DidRegisterForRemoteNotificationsWithDeviceToken (string token)
	{
        Logger.d("[ServerPushManager] DidRegisterForRemoteNotificationsWithDeviceToken");
        Logger.d("------------- Token: " + token);
        // The token is stored on the instance, and the coroutine also receives it as an argument.
        this.token = token;
        StartCoroutine(sendTokenToServer(token));
	}
    
}
