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

        private static bool ReadBool(string key)
        {
            return bool.TryParse(ConfigurationManager.AppSettings[key], out var value) && value;
        }
    }
}
