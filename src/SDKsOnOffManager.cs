/// <summary>
/// Which vendor SDKs the server's check-startup settings switch on for this run; each counts as on
/// until the server's answer turns it off.
/// </summary>
public class SDKsOnOffManager
{
    private static SDKsOnOffManager manager;

    public bool isGoogleAnalyticActive = true;
    public bool isAdfurikunActive = true;
    public bool isAdcolonyActive = true;
    public bool isARTActive = true;
    public bool isLobiActive = true;
    public bool isGooglePlayServiceActive = true;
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
