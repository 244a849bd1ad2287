/*
 * Runs a data-sync reply through the base parse and, on success, casts the deserialized body to a
 * non-generic IDictionary.
 */
using System.Collections;

public class APIResponseSyncData : APIResponse
{
	string urlResource;
	string urlEff;

	public APIResponseSyncData() {}

	override public bool parseResponse(string json)
	{
		if(!base.parseResponse(json)) {
			return false;
		}

		if(isSuccess()) {
			IDictionary jd = (IDictionary)MiniJSON.Json.Deserialize(json);
		}
		responseJson = null;
		return true;
	}
}
