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

        /// <summary>
        /// The byte with its low four bits set to the value's.
        /// </summary>
        public static byte WriteLowFourBits(byte value, int lowBits)
        {
            return (byte)((value & 0xF0) | (lowBits & 0x0F));
        }

        /// <summary>
        /// The 16 bytes of the BLE service UUID that tells a phone where to reach this PC: the
        /// head (two bytes of hex text), the base byte, a zero, the IPv4 address, the port (big
        /// endian) and the MAC (twelve hex digits).
        /// </summary>
        public static byte[] GetBleUUID(string head, string ip, ushort port, string mac, byte baseNumber)
        {
            var uuid = new byte[16];
            Convert.FromHexString(head).CopyTo(uuid, 0);
            uuid[2] = baseNumber;
            System.Net.IPAddress.Parse(ip).GetAddressBytes().CopyTo(uuid, 4);
            uuid[8] = (byte)(port >> 8);
            uuid[9] = (byte)port;
            Convert.FromHexString(mac).CopyTo(uuid, 10);
            return uuid;
        }
    }
}
