/*
 * Base request holding an endpoint path and a parameter dictionary that sendRequest serializes to
 * JSON; subclasses set the path and choose the response type.
 */
using System.Collections.Generic;

public class APIRequest {


	private string requestURL;
	private Dictionary<string,object> requestParameters = new Dictionary<string,object>();
	

	/// <summary>
	/// Subclasses must override this; the null returned here would make sendRequest throw when it
	/// parses the reply.
	/// </summary>
	public virtual APIResponse getResponse() {
		return null;
	}

	public void setRequestURL(string url) { 
		requestURL = url;
	}

    public void setData(Dictionary<string,object> dict)
    {
        foreach(KeyValuePair<string, object> pair in dict)
        {
            setRequestParameter(pair.Key, pair.Value);
        }
    }
	
	public string getRequestURL() {
		return requestURL;
	}

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each parameter can be set only once per request
    /// object.
    /// </summary>
    public void setRequestParameter( string key, object value ) {
		requestParameters.Add(key, value);
	}

	public Dictionary<string,object> getRequestParameters() {
		return requestParameters;
	}

}
