/// <summary>
/// Targets the session path, sending user_id and sig; each setter may be called only once per
/// request.
/// </summary>
public class APIRequestGetSessionId : APIRequest
{
    public APIRequestGetSessionId()
    {

        setRequestURL("/api/system/getsession");

    }

    public override APIResponse getResponse()
    {

        return new APIResponseGetSessionId();

    }

    public void setUserId(string userId)

    {

        setRequestParameter("user_id", userId);

    }

    public void setSig(string sig)

    {

        setRequestParameter("sig", sig);

    }

}
