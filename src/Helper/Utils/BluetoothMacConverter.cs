using System;
using System.Linq;

namespace ValvaTo.Helper.Utils
{
    /// <summary>
    /// Converts a Bluetooth address between its 48-bit number, its text and its six bytes.
    /// </summary>
    public static class BluetoothMacConverter
    {
        public static string ConvertToMacAddress(ulong address, MacSeparator separator)
        {
            var bytes = Enumerable.Range(0, 6).Select(i => ((address >> (8 * (5 - i))) & 0xFF).ToString("X2"));
            return string.Join(separator switch { MacSeparator.Colon => ":", MacSeparator.Hyphen => "-", _ => "" }, bytes);
        }

        /// <summary>
        /// Reads "AA:BB:CC:DD:EE:FF", "AA-BB-…" or "AABBCCDDEEFF" into its six bytes.
        /// </summary>
        public static byte[] MacAddressToByteArray(string mac)
        {
            return Convert.FromHexString(mac.Replace(":", "").Replace("-", ""));
        }
    }
}
