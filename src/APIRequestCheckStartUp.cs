/// <summary>
/// Targets the startup-check path with no parameters.
/// </summary>
public class APIRequestCheckStartUp : APIRequest
{
    public APIRequestCheckStartUp()
    {
        setRequestURL("/api/system/checkstartup");
      
    }

    public override APIResponse getResponse()
    {
        return new APIResponseCheckStartUp();
    }
}
