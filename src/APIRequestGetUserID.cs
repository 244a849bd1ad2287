/// <summary>
/// Targets the user ID path and parses replies as APIResponseGetUserID.
/// </summary>
public class APIRequestGetUserID : APIRequest
{
    public APIRequestGetUserID()
    {
        setRequestURL("/api/user/getuserid");


    }

    public override APIResponse getResponse()
    {
        return new APIResponseGetUserID();

    }
}
