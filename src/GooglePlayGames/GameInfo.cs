namespace GooglePlayGames
{
    /// <summary>
    /// Holds the build-time identifiers and checks whether each one still holds its unsubstituted
    /// token.
    /// </summary>
    public static class GameInfo
    {
        // The following strings will be replaced by substitution when building a game project.
        // They are the unescaped versions of the format tokens (i.e. __APPID__)
        private const string UnescapedApplicationId = "APPID";
        private const string UnescapedIosClientId = "CLIENTID";

        public const string ApplicationId = "YOUR_APPLICATION_ID";

        public const string IosClientId = "__CLIENTID__";

        /// <summary>
        /// Returns whether or not the Application Id has been initialized properly
        /// </summary>
        public static bool ApplicationIdInitialized()
        {
            // True whenever ApplicationId differs from the escaped token "__APPID__"; any other
            // text counts as initialized.
            return !ApplicationId.Equals(ToEscapedToken(UnescapedApplicationId));
        }

        /// <summary>
        /// Returns whether or not the Ios Client Id has been initialized properly
        /// </summary>
        public static bool IosClientIdInitialized()
        {
            // Stays false while IosClientId still holds "__CLIENTID__".
            return !IosClientId.Equals(ToEscapedToken(UnescapedIosClientId));
        }

        /// <summary>
        /// Wraps a token in double underscores, e.g. "CLIENTID" becomes "__CLIENTID__".
        /// </summary>
        private static string ToEscapedToken(string token)
        {
            return string.Format("__{0}__", token);
        }
    }
}
