using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using ValvaTo.Helper.Utils;
using ValvaTo.Services;
using System.Net;
using Windows.Devices.Bluetooth;
using Windows.Devices.Radios;

namespace ValvaTo
{
    /// <summary>
    /// The program's place on this PC and the facts it reports about the PC.
    /// </summary>
    public static class ServiceSystem
    {
        /// <summary>
        /// The folder of the program's own files: settings, logs, downloads.
        /// </summary>
        public static readonly string AppFolder = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValvaTo")).FullName;

        /// <summary>
        /// The main window; the dialogs take it for their owner.
        /// </summary>
        public static Window MainView { get; set; }

        /// <summary>
        /// The maker of this PC.
        /// </summary>
        public static string BrandName => ComputerHelper.GetSystemManufacturer();

        public static bool PCIsEvritra()
        {
            return BrandName == "EVRITRA";
        }

        /// <summary>
        /// The splash and banner ads are for users who are not members, as the server last said.
        /// </summary>
        public static bool ShowSPlashAndBannerAD()
        {
            return !AppService.Instance.IsMember;
        }

        public static string GetManufactor()
        {
            return ComputerHelper.GetSystemManufacturer();
        }

        public static string GetDeviceId()
        {
            return ComputerHelper.getDeviceSN();
        }

        public static string GetDeviceModel()
        {
            return ComputerHelper.GetSystemProductName();
        }

        public static string GetDeviceName()
        {
            return ComputerHelper.GetComputerName();
        }

        /// <summary>
        /// An IPv4 address as the two hex fields of a DLNA description: "192.168.1.100" gives
        /// "C0A8-0164".
        /// </summary>
        public static string GetIPString(string ip)
        {
            var bytes = IPAddress.Parse(ip).GetAddressBytes();
            return $"{bytes[0]:X2}{bytes[1]:X2}-{bytes[2]:X2}{bytes[3]:X2}";
        }

        /// <summary>
        /// A port as the byte-swapped hex field of a DLNA description: "8080" (0x1F90) gives
        /// "901F".
        /// </summary>
        public static string GetPortString(string port)
        {
            var value = ushort.Parse(port);
            return $"{value & 0xFF:X2}{value >> 8:X2}";
        }

        /// <summary>
        /// Whether this PC has a Bluetooth radio that is on.
        /// </summary>
        public static async Task<bool> GetBluetoothIsEnabledAsync()
        {
            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 19041))
            {
                return false;
            }
            try
            {
                var adapter = await BluetoothAdapter.GetDefaultAsync();
                if (adapter == null)
                {
                    return false;
                }
                var radio = await adapter.GetRadioAsync();
                return radio?.State == RadioState.On;
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取蓝牙状态失败" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The default Bluetooth adapter's address as "AA:BB:CC:DD:EE:FF"; "" without an adapter.
        /// </summary>
        public static async Task<string> GetBluetoothMac()
        {
            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 19041))
            {
                return "";
            }
            try
            {
                var adapter = await BluetoothAdapter.GetDefaultAsync();
                if (adapter == null)
                {
                    return "";
                }
                return BluetoothMacConverter.ConvertToMacAddress(adapter.BluetoothAddress, MacSeparator.Colon);
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取蓝牙地址失败" + ex.Message);
                return "";
            }
        }
    }
}
