using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace ValvaTo
{
    /// <summary>
    /// Facts about this PC. Where Windows keeps a fact in the registry and the registry is not
    /// there, the answer is an empty string.
    /// </summary>
    public static class ComputerHelper
    {
        private const string BiosKey = @"HARDWARE\DESCRIPTION\System\BIOS";
        private const string WindowsKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        private static string ReadMachineValue(string key, string name)
        {
            try
            {
                using var subKey = Registry.LocalMachine.OpenSubKey(key);
                return subKey?.GetValue(name)?.ToString()?.Trim() ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string GetWindowsVersion()
        {
            return Environment.OSVersion.Version.ToString();
        }

        public static string GetSystemProductName()
        {
            return ReadMachineValue(BiosKey, "SystemProductName");
        }

        public static string GetSystemManufacturer()
        {
            return ReadMachineValue(BiosKey, "SystemManufacturer");
        }

        /// <summary>
        /// The id Windows gave this installation, which stands for the device.
        /// </summary>
        public static string getDeviceSN()
        {
            return ReadMachineValue(@"SOFTWARE\Microsoft\Cryptography", "MachineGuid");
        }

        public static string GetComputerName()
        {
            return Environment.MachineName;
        }

        public static string GetPCName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// The name of the system, e.g. "Windows 10 Pro".
        /// </summary>
        public static string GetPCSystem()
        {
            return ReadMachineValue(WindowsKey, "ProductName");
        }

        /// <summary>
        /// The build of the system, e.g. "19045".
        /// </summary>
        public static string GetPCNumber()
        {
            return ReadMachineValue(WindowsKey, "CurrentBuildNumber");
        }

        /// <summary>
        /// This PC's address on its network, as NetworkInterfaceService chooses it; "" without one.
        /// </summary>
        public static string GetIPAddress()
        {
            var ip = Services.NetworkInterfaceService.GetLocalIPAddress();
            return ip == "0.0.0.0" ? "" : ip;
        }

        /// <summary>
        /// The MAC addresses of the network interfaces, as "AA-BB-CC-DD-EE-FF".
        /// </summary>
        public static IEnumerable<string> GetMacByNetworkInterface()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().GetAddressBytes())
                .Where(b => b.Length == 6)
                .Select(b => BitConverter.ToString(b));
        }

        /// <summary>
        /// The MAC address of the first network interface, "AA-BB-CC-DD-EE-FF"; "" without one.
        /// </summary>
        public static string GetMacAddress()
        {
            return GetMacByNetworkInterface().FirstOrDefault() ?? "";
        }

        /// <summary>
        /// The Bluetooth adapter's MAC address, read once.
        /// </summary>
        public static string BlueToothMac => blueToothMac ??= ServiceSystem.GetBluetoothMac().GetAwaiter().GetResult();

        private static string blueToothMac;

        /// <summary>
        /// The folder this program runs from.
        /// </summary>
        public static string AssemblyDirectory()
        {
            return Path.GetDirectoryName(typeof(ComputerHelper).Assembly.Location);
        }

        /// <summary>
        /// "a.b.c.d", the file version of this program.
        /// </summary>
        public static string GetCurrentFileVersion()
        {
            return FileVersionInfo.GetVersionInfo(typeof(ComputerHelper).Assembly.Location).FileVersion;
        }
    }
}
