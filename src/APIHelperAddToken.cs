/*
 * Posts a push token on a throwaway carrier GameObject, passes the typed reply or null to the
 * caller, and destroys the carrier only after that callback has run.
 */
using UnityEngine;
using System.Collections;

public class APIHelperAddToken : APIHelper {
	
	public static APIHelperAddToken newInstance() {
		
		return APIHelper.newInstanceCarrier().AddComponent<APIHelperAddToken>();
	}
	
	public IEnumerator callAPI(string token, System.Action<APIResponseAddToken> response) {
		
		APIRequestAddToken req = new APIRequestAddToken();
		req.setToken(token);

		yield return StartCoroutine(sendRequest(req, (value) => {
			response((APIResponseAddToken)value);
		}));

	    GameObject.Destroy(this.gameObject);
	}
}
