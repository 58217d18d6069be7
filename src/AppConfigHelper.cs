using System.Configuration;

namespace ValvaTo
{
    /// <summary>
    /// The appSettings of App.config.
    /// </summary>
    public static class AppConfigHelper
    {
        /// <summary>
        /// A release build talks to the release server and reports its full version.
        /// </summary>
        public static bool IsRC => ReadBool("IsRC");

        /// <summary>
        /// Opens the debug console and the test data at the start.
        /// </summary>
        public static bool ShowTestView => ReadBool("ShowTestView");

        /// <summary>
        /// When set, the base URL of the web server in place of the built-in ones.
        /// </summary>
        public static string ServerUrl => ConfigurationManager.AppSettings["ServerUrl"];

        private static bool ReadBool(string key)
        {
            return bool.TryParse(ConfigurationManager.AppSettings[key], out var value) && value;
        }
    }
}
