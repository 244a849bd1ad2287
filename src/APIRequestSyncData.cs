/// <summary>
/// Targets the app-data sync path and parses replies as APIResponseSyncData.
/// </summary>
public class APIRequestSyncData : APIRequest
{
    public APIRequestSyncData()
    {

        setRequestURL("/api/data/sync_app_data");

    }

    public override APIResponse getResponse()
    {
        return new APIResponseSyncData();
    }
}
