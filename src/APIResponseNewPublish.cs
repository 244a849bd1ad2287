/*
 * Parses a paged resource-sync reply. On success it keeps the parsed dictionary and reads the
 * segment key, end flag, totals and page size from the top level. If the base parse fails, the raw
 * body is still kept in dataJson.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponseNewPublish : APIResponse {

	public long lastUpdate;
	public bool hasNext;

	public Dictionary<string, object> responseDict;
	public long total;
	public long remain;
	public long pageSize;

	private bool checkCallback = false;
	public Dictionary<string, object> dataJson = null;

	public APIResponseNewPublish() { }

	override public bool parseResponse(string json) {

		Logger.d("ResourceData: " + json);

		if(!base.parseResponse(json)) {
			// A null or empty body leaves dataJson unchanged before returning false.
			if (!string.IsNullOrEmpty(json)) {
				dataJson = Json.Deserialize(json) as Dictionary<string, object>;
			}
			return false;
		}

		if(isSuccess()) {
			responseDict = responseJson;
			lastUpdate = Parser.GetLong(responseJson, APIs.SEGMENT, 0);
			// hasNext inverts end_of_data, so a reply whose end_of_data is true stops paging.
			hasNext = !(Parser.GetBool(responseJson, "end_of_data"));
			total = Parser.GetLong(responseJson, "resource_total", 0);
			remain = Parser.GetLong(responseJson, "remain_resource_total", 0);
			pageSize = Parser.GetLong(responseJson, "page_size", 0);
		}

		responseJson = null;
		return true;
	}
}
