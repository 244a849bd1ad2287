/// <summary>
/// Relies on base parsing alone, then drops responseJson on every successful parse.
/// </summary>
public class APIResponseAddToken : APIResponse {
	public APIResponseAddToken()
	{
	}
	
	public override bool parseResponse(string json)
	{
		if(!base.parseResponse(json))
		{
			return false;
		}
		
		if(isSuccess())
		{
		}
		
		responseJson = null;
		
		return true;
	}
}
