/// <summary>
/// Parses a purchase-verification reply. On success it keeps the raw JSON text and reads point,
/// page_num and transaction_id. transId stays an empty string unless a successful reply carries
/// that field.
/// </summary>
public class APIResponseVerifyPurchase : APIResponse {

	public string responseString;
	public int increaseItem;
	public int pageNum;
	public string transId = string.Empty;

	public APIResponseVerifyPurchase() {}

	override public bool parseResponse(string json) {

		if(!base.parseResponse(json)) {
			return false;
		}

		if(isSuccess()) {
			responseString = json;
			increaseItem = Parser.GetInt(responseJson, "point");
			pageNum = Parser.GetInt(responseJson, "page_num");
			transId = Parser.GetString(responseJson, "transaction_id", string.Empty);
		}

		responseJson = null;
		return true;
	}
}
