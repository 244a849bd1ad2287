// Stand-in for the phone's device binding (the native plug-in's static helpers): the API key the
// game encrypts its requests with and the device's user agent.
using System;

public static class DeviceBinding
{
    /// <summary>The GAME_API_KEY setting, the one the server stand-in reads with the same default.</summary>
    public static string GetKeyAPI()
    {
        string key = Environment.GetEnvironmentVariable("GAME_API_KEY");
        return string.IsNullOrEmpty(key) ? "local-dev-api-key" : key;
    }

    public static string getUserAgent()
    {
        return "Mozilla/5.0 (Linux; Android 4.4.2; Android Build/KOT49H) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Mobile Safari/537.36";
    }
}
