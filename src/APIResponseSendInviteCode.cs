using System;

public class APIResponseSendInviteCode : APIResponse {
	public long itemID;
	public int itemNum;

	public APIResponseSendInviteCode() {}

	override public bool parseResponse(string json) {

		if(!base.parseResponse(json)) {
			return false;
		}

		// A missing or non-numeric item_id or item_num (a 426 reply has neither) reads as 0.
		if(isSuccess()) {

			/*
			 {
				"status":"ok",
				"item_id":201,
				"item_num":1
			 }
			*/
			itemID = Parser.GetLong(responseJson, "item_id");
			itemNum = Parser.GetInt(responseJson, "item_num");
		}

		responseJson = null;
		return true;
	}
}
