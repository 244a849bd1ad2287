/// <summary>
/// Which vendor SDKs the server's check-startup settings switch on for this run; all are off
/// until the server says otherwise.
/// </summary>
public class SDKsOnOffManager
{
    private static SDKsOnOffManager manager;

    public bool isGoogleAnalyticActive;
    public bool isAdfurikunActive;
    public bool isAdcolonyActive;
    public bool isARTActive;
    public bool isLobiActive;
    public bool isGooglePlayServiceActive;
    public string promoWebviewUrl = string.Empty;

    public static SDKsOnOffManager instance
    {
        get
        {
            if (manager == null)
            {
                manager = new SDKsOnOffManager();
            }
            return manager;
        }
    }
}
