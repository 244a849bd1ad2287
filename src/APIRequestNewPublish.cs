/// <summary>
/// Targets the resource sync path and sends a long under segment_key.
/// </summary>
public class APIRequestNewPublish : APIRequest
{
    public APIRequestNewPublish()
    {
        setRequestURL("/api/data/sync_resource");
    }

    public override APIResponse getResponse()
    {
        return new APIResponseNewPublish();
    }

    public void setLastUpdate(long id)
    {
        setRequestParameter("segment_key", id);
    }
}
