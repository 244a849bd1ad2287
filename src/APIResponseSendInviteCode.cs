using System;

public class APIResponseSendInviteCode : APIResponse {
	public long itemID;
	public int itemNum;

	public APIResponseSendInviteCode() {}

	override public bool parseResponse(string json) {

		if(!base.parseResponse(json)) {
			return false;
		}

		// A missing or non-numeric item_id or item_num throws here instead of returning false.
		if(isSuccess()) {

			/*
			 {
				"status":"ok",
				"item_id":201,
				"item_num":1
			 }
			*/
			itemID = Convert.ToInt64(responseJson["item_id"].ToString());
			itemNum = Convert.ToInt32(responseJson["item_num"].ToString());
		}

		responseJson = null;
		return true;
	}
}
