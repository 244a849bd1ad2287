/// <summary>
/// Targets the add-token path and sends its value under the key token.
/// </summary>
public class APIRequestAddToken : APIRequest {
	
	public APIRequestAddToken()
	{
		
		setRequestURL("/api/system/addtoken");

        
    }

	public override APIResponse getResponse() {
		return new APIResponseAddToken();
	}

	public void setToken( string token ) {
		setRequestParameter("token", token);
	}
}
