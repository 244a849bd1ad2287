// Stands in for the game's server: the API key it encrypts with, the same setting and default
// that the device stand-in's DeviceBinding.GetKeyAPI() returns.
using System;

internal static class ApiKey
{
    internal static string Get()
    {
        string key = Environment.GetEnvironmentVariable("GAME_API_KEY");
        return string.IsNullOrEmpty(key) ? "local-dev-api-key" : key;
    }
}
