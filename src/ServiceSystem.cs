using System;
using System.IO;
using System.Threading.Tasks;
using ValvaTo.Helper.Utils;
using Windows.Devices.Bluetooth;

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
        /// The maker of this PC.
        /// </summary>
        public static string BrandName => ComputerHelper.GetSystemManufacturer();

        public static bool PCIsEvritra()
        {
            return BrandName == "EVRITRA";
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
        /// The default Bluetooth adapter's address as "AA:BB:CC:DD:EE:FF"; "" without an adapter.
        /// </summary>
        public static async Task<string> GetBluetoothMac()
        {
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
