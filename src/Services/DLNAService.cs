/*
 * Wraps a UPnP control point that discovers devices and advertises this machine, and parses
 * descriptions made of parts separated by '-'. Init must run first: it creates the control point,
 * subscribes to its add, remove and expiry events, and stores three callbacks. Each event handler
 * logs the device name and then forwards the device to its callback. Rescan and BroadcastMyself
 * use the control point that Init created. The Get methods split a description on '-' and read
 * fixed positions, so each one needs enough parts and hex digits where it reads.
 */
using ValvaTo.Helper;
using OpenSource.UPnP;
using System;
using System.Linq;
using System.Text;

namespace ValvaTo.Services
{
    /// <summary>
    /// DLNA 服务，安卓端投屏时使用
    /// </summary>
    public class DLNAService
    {
        /// <summary>
        /// Created only by Init; Rescan and BroadcastMyself use it without a null check, so neither
        /// can run before Init.
        /// </summary>
        private UPNPDeviceHelper controlPoint;

        //回调委托
        private Action<UPnPDevice> addDeviceAction;

        private Action<UPnPDevice> removeDeviceAction;

        private Action<UPnPDevice> deviceExpiredAction;

        public void Init(Action<UPnPDevice> addDevice,
            Action<UPnPDevice> removeDevice,
            Action<UPnPDevice> deviceExpired)
        {
            //初始化创建控制点
            controlPoint = new UPNPDeviceHelper();

            //添加设备事件
            controlPoint.OnAddedDevice += ControlPoint_OnAddedDevice;

            //移除设备事件
            controlPoint.OnRemovedDevice += ControlPoint_OnRemovedDevice;

            //设备失效事件
            controlPoint.OnDeviceExpired += ControlPoint_OnDeviceExpired;

            //设置回调方法
            addDeviceAction = addDevice;
            // The callbacks are stored after the subscriptions above. A device event raised in
            // that gap is logged by its handler, but the ?. call forwards nothing.
            removeDeviceAction = removeDevice;
            deviceExpiredAction = deviceExpired;
        }

        #region 控制点回调事件

        private void ControlPoint_OnDeviceExpired(UPNPDeviceHelper sender, UPnPDevice Device)
        {
            Console.WriteLine("cp 设备过期---------------------" + Device.FriendlyName);
            AppService.Instance.TraceWriteline($" cp 设备过期---------------------{Device.FriendlyName}");
            deviceExpiredAction?.Invoke(Device);
        }

        private void ControlPoint_OnRemovedDevice(UPNPDeviceHelper sender, UPnPDevice Device)
        {
            Console.WriteLine("cp 设备移除---------------------" + Device.FriendlyName);
            AppService.Instance.TraceWriteline($" cp 设备移除---------------------{Device.FriendlyName}");
            removeDeviceAction?.Invoke(Device);
        }

        private void ControlPoint_OnAddedDevice(UPNPDeviceHelper sender, UPnPDevice Device)
        {
            Console.WriteLine("cp 设备添加---------------------" + Device.FriendlyName);
            AppService.Instance.TraceWriteline($" cp 设备添加---------------------{Device.FriendlyName}");
            addDeviceAction?.Invoke(Device);
        }

        #endregion

        /// <summary>
        /// 开始
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public void Rescan()
        {
            //搜索设备
            controlPoint.Rescan();
        }

        /// <summary>
        /// 根据描述获取ip
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
        public string GetIPAddress(string description)
        {
            var infos = description.Split('-').ToList();
            var ipString0 = infos[1].Substring(0, 2);
            var ipString1 = infos[1].Substring(2, 2);
            var ipString2 = infos[2].Substring(0, 2);
            var ipString3 = infos[2].Substring(2, 2);
            var bBuffer = Encoding.Default.GetBytes(ipString0);
            var nIP0 = ushort.Parse(ipString0, System.Globalization.NumberStyles.HexNumber);
            var nIP1 = ushort.Parse(ipString1, System.Globalization.NumberStyles.HexNumber);
            var nIP2 = ushort.Parse(ipString2, System.Globalization.NumberStyles.HexNumber);
            var nIP3 = ushort.Parse(ipString3, System.Globalization.NumberStyles.HexNumber);
            return $"{nIP0}.{nIP1}.{nIP2}.{nIP3}";
        }


        /// <summary>
        /// Returns the fifth part. A description with fewer than five parts throws on the index,
        /// and Split never puts null in the list, so ?? has nothing to replace.
        /// </summary>
        public string GetKeyIndexString(string description)
        {
            var infos = description.Split('-').ToList();
            return infos[4] ?? "";
        }

        /// <summary>
        /// 根据描述获取端口
        /// </summary>
        public ushort GetPortWithString(string description)
        {
            // Part 3 holds the port with its two bytes swapped. On a little-endian machine "901F"
            // parses to 0x901F, GetBytes gives [1F, 90], reversing gives [90, 1F], and ToUInt16
            // reads 0x1F90, which is 8080.
            var infos = description.Split('-').ToList();
            var hex = ushort.Parse(infos[3], System.Globalization.NumberStyles.HexNumber);
            var target = BitConverter.GetBytes(hex);
            Array.Reverse(target);
            return BitConverter.ToUInt16(target);
        }

        /// <summary>
        /// 将自身信息以物理设备的方式广播出去，告知对方去连接
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public string BroadcastMyself(string name, string ip, string port, string mac)
        {
            var head = "a6cce6";
            var deviceType = "00";
            var ipStr = ServiceSystem.GetIPString(ip);
            var portStr = ServiceSystem.GetPortString(port);

            // Without a MAC, the ip and port strings joined together take its place. Otherwise
            // colons are stripped, so "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF".
            if (string.IsNullOrWhiteSpace(mac))
            {
                mac = ipStr + portStr;
            }
            else
            {
                mac = mac.Replace(":", "").Trim();
            }

            // The head and device type are joined directly, then ip, port and mac follow, each
            // after a '-'. The same string is registered with the control point under the given
            // name and returned.
            var result = $"{head}{deviceType}-{ipStr}-{portStr}-{mac}";
            controlPoint.AddUPnPDevice(result, name);
            return result;
        }
    }
}
