/*
 * On a successful reply, the raw JSON is deserialized again, and the server_data list and version
 * number are taken from its data object.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponseServerSync : APIResponse
{
	string urlResource;
	string urlEff;

	public List<object>	data;
	public int			ver_gift;

	public APIResponseServerSync() { }

	override public bool parseResponse(string json)
	{
		if(!base.parseResponse(json)) {
			return false;
		}

		if(isSuccess()) {
			Dictionary<string, object> responseDict = Json.Deserialize(json) as Dictionary<string, object>;
			Dictionary<string, object> data = Parser.GetDict(responseDict, "data");
			// this.data is the field; the local data is the nested reply object that it shadows.
			this.data = Parser.GetListDict(data, "server_data");
			this.ver_gift = Parser.GetInt(data, "version");
		}

		responseJson = null;
		return true;
	}
}
