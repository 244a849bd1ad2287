/// <summary>
/// Targets the server-data sync path and parses replies as APIResponseServerSync.
/// </summary>
public class APIRequestServerSync : APIRequest
{
    public APIRequestServerSync()
    {
        setRequestURL("/api/data/sync_server_data");
    }

    public override APIResponse getResponse()
    {
        return new APIResponseServerSync();
    }
}
