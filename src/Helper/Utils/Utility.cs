using System;

namespace ValvaTo.Helper.Utils
{
    public static class Utility
    {
        /// <summary>
        /// A new 16-character id, the first half of a fresh Guid in hex.
        /// </summary>
        public static string GuidTo16String()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static long ConvertToUnixTimestamp(DateTime dateTime)
        {
            return new DateTimeOffset(dateTime).ToUnixTimeMilliseconds();
        }
    }
}
