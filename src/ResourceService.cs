/// <summary>
/// Content files downloaded by the content sync (RESOURCE rows).
/// </summary>
public static class ResourceService
{
    /// <summary>
    /// The local path of the resource's downloaded file (see Resource.GetLocalLinkOfResource).
    /// </summary>
    public static string GetResourceLink(long resourceId, bool ignoreIfMissing)
    {
        return Resource.GetLocalLinkOfResource(resourceId.ToString(), ignoreIfMissing);
    }
}
