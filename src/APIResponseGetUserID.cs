/*
 * Reads a user-ID reply. Once the base parse accepts it and reports success, the raw JSON is
 * deserialized again and user_id, shortcut_id and invite_code are taken from its data object.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponseGetUserID : APIResponse {
	private string userID;
	private string shortCut;
	private string inviteCode;

	public APIResponseGetUserID() {}

	override public bool parseResponse(string json) {

		if(!base.parseResponse(json)) {
			return false;
		}

		if(isSuccess()) {
			Dictionary<string, object> jd = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
			if(null != jd) {
				Dictionary<string, object> data = Parser.GetDict(jd, "data");
				// Each value defaults to an empty string when missing. If the reply was not a
				// success, all three stay null.
				userID = Parser.GetString(data, "user_id", string.Empty);
				shortCut = Parser.GetString(data, "shortcut_id", string.Empty);
				inviteCode = Parser.GetString(data, "invite_code", string.Empty);
			}
		}

		responseJson = null;
		return true;
	}

	public string getUserID() {
		return userID;
	}
	public string getShortCut() {
		return shortCut;
	}
	public string getInviteCode() {
		return inviteCode;
	}
}
