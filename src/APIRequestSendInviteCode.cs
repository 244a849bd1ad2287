/// <summary>
/// Targets the invitation path and sends the code under invite_code.
/// </summary>
public class APIRequestSendInviteCode : APIRequest
{
    public APIRequestSendInviteCode()
    {

        setRequestURL("/api/invitation/input_code");

    }

    public override APIResponse getResponse()
    {
        return new APIResponseSendInviteCode();
    }

    public void setInviteCode(string code)
    {

        setRequestParameter("invite_code", code);

    }

}
