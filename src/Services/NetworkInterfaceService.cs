/*
 * Probes the machine's network hardware on Windows. CheckNetwork first runs netsh through cmd and
 * parses its text to find whether a wireless interface exists, whether it is connected and whether
 * its radio is on, storing these flags in the shared static WiFiStatus. Only when no wireless
 * interface was found does it look for a PCI-based wired adapter, classified through its registry
 * entry, and check that the adapter is up with an IPv4 address. Other helpers inspect the Wi-Fi
 * Direct virtual adapter and its IPv4 address, choose a local IPv4 address, reconnect the current
 * Wi-Fi profile through ManagedNativeWifi, and convert address strings to numbers or bytes.
 */
using ManagedNativeWifi;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using ValvaTo.Model;

namespace ValvaTo.Services
{
    /// <summary>
    /// Flags filled by CheckWiFiInterface and CheckNetwork; all start false and stay false for
    /// anything the parsing does not recognise.
    /// </summary>
    public class NetworkStatus
    {
        public bool NetworkInterface { get; set; }//是否有物理网卡
        public bool WlanInterface { get; set; }//是否有wifi网卡
        public bool WlanRadio { get; set; }//wifi开关 软件开启 关闭
        public bool WlanState { get; set; }//是否连接WIFI
    }

    public class NetworkInterfaceService
    {
        /// <summary>
        /// wifi网卡状态
        /// </summary>
        public static NetworkStatus WiFiStatus { get; private set; }
        private NetworkInterfaceService() { }
        static string WLAN = "wlan show interfaces";
        static string LAN = "interface show interface name=\"以太网\"";
        /// <summary>
        /// 检查网络
        /// </summary>
        /// <returns></returns>
        public static BizResult<NetworkCheckStatus> CheckNetwork()
        {
            try
            {
                // WiFiStatus is replaced on each call before CheckWiFiInterface fills it, so it is
                // shared static state that reflects only the latest check, not per-caller data.
                WiFiStatus = new NetworkStatus();
                LogHelper.Info("CheckNetwork 开始检查网卡状态");
                CheckWiFiInterface();
                // Unrecognised or empty netsh output also leaves WlanInterface false, so this
                // wired branch runs whenever the Wi-Fi probe finds nothing.
                if (WiFiStatus.WlanInterface == false)
                {
                    NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                    bool haveLanCard = false;
                    // Only adapters whose registry PnpInstanceID begins with "PCI" qualify;
                    // adapters classed Unkown, Virtual or Wireless are passed over.
                    var wiredCard = networkInterfaces.Where(p => GetCardType(p.Id) == CardType.Physical).FirstOrDefault();
                    if (wiredCard == null)
                    {
                        return BizResult.BuildSuccess(NetworkCheckStatus.NetworkError);
                    }
                    WiFiStatus.NetworkInterface = true;
                    if (wiredCard.OperationalStatus != OperationalStatus.Up)
                    {
                        // A wired adapter that is present but not up is reported with the same
                        // status as a Wi-Fi radio that is off.
                        return BizResult.BuildSuccess(NetworkCheckStatus.WiFiNetworkRadio);
                    }
                    //检查是否ip异常
                    if (string.IsNullOrWhiteSpace(GetIPAddress(wiredCard)))
                    {
                        return BizResult.BuildSuccess(NetworkCheckStatus.IPAddressError);
                    }
                }
                else if (WiFiStatus.WlanRadio == false)
                {
                    return BizResult.BuildSuccess(NetworkCheckStatus.WiFiNetworkRadio);
                }
                // Reached when a wired adapter has an IPv4 address, or when a wireless interface
                // exists and its radio flag is true.
                return BizResult.BuildSuccess(NetworkCheckStatus.None);
            }
            catch (Exception exception)
            {
                LogHelper.Error("CheckNetwork 检查设备网络状态发生异常,Message:" + exception.Message + ",StackTrace:" + exception.StackTrace);
                return BizResult.BuildFailure<NetworkCheckStatus>(exception.Message);
            }
        }

        /// <summary>
        /// 是否有wifidirect网卡
        /// </summary>
        /// <returns>0= 其他错误 1= 没有wifidirect 2= 有wifidirect 不能设置ip  3=有wifidirect并且可以设置IP</returns>
        public static BizResult<WiFiDirectCheckResult> HaveWiFiDirect()
        {
            try
            {
                var interfaces = NetworkInterface.GetAllNetworkInterfaces();
                var wifiDirectList = interfaces.Where(p => p.Description.Contains("Microsoft Wi-Fi Direct Virtual") && p.OperationalStatus == OperationalStatus.Up).ToList();
                if (wifiDirectList != null && wifiDirectList.Count > 0)
                {
                    var ipProperties = wifiDirectList.FirstOrDefault().GetIPProperties();
                    UnicastIPAddressInformationCollection uniCast = ipProperties.UnicastAddresses;
                    foreach (UnicastIPAddressInformation uni in uniCast)
                    {
                        if (uni.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            var currentIp = uni.Address.ToString();
                            // oldIp is shared static state, so each new address is logged once
                            // rather than on every check.
                            if (oldIp != currentIp)
                            {
                                LogHelper.Info("wifidirect IP：" + currentIp);
                                oldIp = currentIp;
                            }
                            if (currentIp.Contains("192.168"))
                            {
                                return BizResult.BuildSuccess(WiFiDirectCheckResult.HaveCanUse);
                            }
                        }
                    }
                    return BizResult.BuildSuccess(WiFiDirectCheckResult.HaveButCantUse);
                }
                return BizResult.BuildSuccess(WiFiDirectCheckResult.NotHave);
            }
            catch (Exception exp)
            {
                LogHelper.Info("检查是否有 WiFiDirect 处于启动过程中失败:" + exp.Message);
                return BizResult.BuildFailure<WiFiDirectCheckResult>("检查是否有 WiFiDirect 处于启动过程中失" + exp.Message);
            }
        }
        /// <summary>
        /// Last Wi-Fi Direct IPv4 address logged by HaveWiFiDirect.
        /// </summary>
        static string oldIp = "";
        /// <summary>
        /// 获取wifidirect网卡的IP
        /// </summary>
        /// <returns></returns>
        public static BizResult<string> GetWifiDirectIP()
        {
            // Returns the first IPv4 unicast address of the first Wi-Fi Direct adapter that is up,
            // with no range check. It fails when no such adapter is up or when that adapter has
            // only non-IPv4 addresses.
            try
            {
                var interfaces = NetworkInterface.GetAllNetworkInterfaces();
                var wifiDirectList = interfaces.Where(p => p.Description.Contains("Microsoft Wi-Fi Direct Virtual") && p.OperationalStatus == OperationalStatus.Up).ToList();
                if (wifiDirectList != null && wifiDirectList.Count > 0)
                {
                    var ipProperties = wifiDirectList.FirstOrDefault().GetIPProperties();
                    UnicastIPAddressInformationCollection uniCast = ipProperties.UnicastAddresses;
                    foreach (UnicastIPAddressInformation uni in uniCast)
                    {
                        if (uni.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            return BizResult.BuildSuccess<string>((uni.Address.ToString()));
                        }
                    }
                }
                return BizResult.BuildFailure<string>("没有处于启动的 wifidirec");
            }
            catch (Exception exp)
            {
                LogHelper.Info($"获取wifidirect的 ip失败，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return BizResult.BuildFailure<string>($"获取wifidirect的 ip失败，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
            }
        }

        /// <summary>
        /// Returns the first IPv4 unicast address of the adapter, or an empty string when it has
        /// none; CheckNetwork treats that empty string as an IP address error.
        /// </summary>
        private static string GetIPAddress(NetworkInterface adapter)
        {

            IPInterfaceProperties adapterProperties = adapter.GetIPProperties();

            UnicastIPAddressInformationCollection uniCast = adapterProperties.UnicastAddresses;

            foreach (UnicastIPAddressInformation uni in uniCast)
            {
                if (uni.Address.AddressFamily == AddressFamily.InterNetwork)
                    return uni.Address.ToString();
            }
            return "";
        }
        public void CheckWlan()
        {
            while (true)
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Relies on WiFiStatus already being created, as CheckNetwork does, and sets only the
        /// flags whose phrases appear in the netsh output. The English interface test matches only
        /// the one-interface wording, so with two adapters in English output WlanInterface stays as
        /// it was.
        /// </summary>
        public static void CheckWiFiInterface()
        {
            var wlanInfo = NetShowWlanInfo(WLAN);
            if (wlanInfo.Contains("系统上没有无线接口") || wlanInfo.Contains("There is no wireless interface on the system"))
            {
                LogHelper.Info("检查网络状态：没有无线网卡");
                WiFiStatus.WlanInterface = false;
            }
            else if (wlanInfo.Contains("系统上有") || wlanInfo.Contains("There is 1 interface on the system"))
            {
                LogHelper.Info("检查网络状态：有无线网卡");
                WiFiStatus.WlanInterface = true;
            }
            // Connection and radio state are matched in Chinese and English; on other languages
            // these flags stay false.
            if (wlanInfo.Contains("状态") || wlanInfo.Contains("State"))
                if (wlanInfo.Contains("已连接") || wlanInfo.Contains(": connected"))
                {
                    // A connected interface implies that its radio is on.
                    WiFiStatus.WlanState = true;
                    WiFiStatus.WlanRadio = true;
                }
                else if (wlanInfo.Contains("已断开连接") || wlanInfo.Contains(": disconnected"))
                {
                    WiFiStatus.WlanState = false;
                    // Radio state is parsed only for a disconnected interface.
                    if (wlanInfo.Contains("无线电状态") || wlanInfo.Contains("Radio status"))
                    {
                        if (wlanInfo.Contains("软件 开") || wlanInfo.Contains("Software On"))
                        {
                            WiFiStatus.WlanRadio = true;
                        }
                        else if (wlanInfo.Contains("软件 关") || wlanInfo.Contains("Software Off"))
                        {
                            WiFiStatus.WlanRadio = false;
                        }
                    }
                }
        }

        /// <summary>
        /// Switches the console code page to 65001 (UTF-8) before running netsh. It returns an
        /// empty string when the process fails, and CheckWiFiInterface then finds none of its
        /// phrases.
        /// </summary>
        private static string NetShowWlanInfo(string execute)
        {
            try
            {
                using var pProcess = new Process
                {
                    StartInfo =
                    {
                       FileName = "cmd.exe",
                       Arguments = "/c chcp 65001 > nul && cmd /c netsh.exe wlan show interfaces",
                       UseShellExecute = false,
                       RedirectStandardOutput = true,
                       CreateNoWindow = true
                    }
                };
                pProcess.Start();
                // ReadToEnd blocks until netsh closes its output.
                var result = pProcess.StandardOutput.ReadToEnd();
                LogHelper.Info("NetShowWlanInfo 查询网卡信息:查询结果" + result);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.Info("NetShowWlanInfo 发生异常：" + ex.Message + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Reads the adapter's Connection key under the network class key in HKLM; a missing key
        /// gives Unkown. A PnpInstanceID longer than three characters that starts with "PCI" wins
        /// over MediaSubType; otherwise MediaSubType 1 gives Virtual, 2 gives Wireless and any
        /// other value stays Unkown.
        /// </summary>
        public static CardType GetCardType(string adapterId)
        {
            CardType resultType = CardType.Unkown;

            string connectionKey = @"SYSTEM\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}\" + adapterId + @"\Connection";
            RegistryKey connectionKeyObj = Registry.LocalMachine.OpenSubKey(connectionKey, false);
            if (connectionKeyObj != null)
            {
                string pnpInstanceID = connectionKeyObj.GetValue("PnpInstanceID", "").ToString();
                int mediaSubType = Convert.ToInt32(connectionKeyObj.GetValue("MediaSubType", 0));
                if (pnpInstanceID.Length > 3 && pnpInstanceID.Substring(0, 3) == "PCI")
                    resultType = CardType.Physical;
                else if (mediaSubType == 1)
                    resultType = CardType.Virtual;
                else if (mediaSubType == 2)
                    resultType = CardType.Wireless;
            }
            return resultType;
        }

        /// <summary>
        /// Prints every adapter with its card type and IPv4 addresses to the console, then blocks
        /// until a key is pressed.
        /// </summary>
        public static void ShowNetworkInterfaceMessage()
        {
            NetworkInterface[] fNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in fNetworkInterfaces)
            {
                CardType cardType = GetCardType(adapter.Id);
                Console.WriteLine("-----------------------------------------------------------");
                Console.WriteLine("-- " + cardType.ToString());
                Console.WriteLine("-----------------------------------------------------------");
                Console.WriteLine("Id .................. : {0}", adapter.Id);
                Console.WriteLine("Name ................ : {0}", adapter.Name);
                Console.WriteLine("Description ......... : {0}", adapter.Description);
                Console.WriteLine("Interface type ...... : {0}", adapter.NetworkInterfaceType);
                Console.WriteLine("Is receive only...... : {0}", adapter.IsReceiveOnly);
                Console.WriteLine("Multicast............ : {0}", adapter.SupportsMulticast);
                Console.WriteLine("Speed ............... : {0}", adapter.Speed);
                Console.WriteLine("Physical Address .... : {0}", adapter.GetPhysicalAddress().ToString());
                Console.WriteLine("Status................: {0}", adapter.OperationalStatus);

                IPInterfaceProperties adapterProperties = adapter.GetIPProperties();
                UnicastIPAddressInformationCollection uniCast = adapterProperties.UnicastAddresses;
                foreach (UnicastIPAddressInformation uni in uniCast)
                {
                    if (uni.Address.AddressFamily == AddressFamily.InterNetwork)
                        Console.WriteLine("Ip Address .......... : {0}", uni.Address);
                }
                Console.WriteLine();
            }
            Console.ReadKey();
        }

        /// <summary>
        /// Reconnects the first connected interface that ManagedNativeWifi lists, reusing its
        /// current profile name as an infrastructure network. With no connection it returns at
        /// once, and the result of the connect call is not checked.
        /// </summary>
        public static void ReConnectWiFi()
        {
            LogHelper.Info("Begin ReConnectWiFi");
            try
            {
                IEnumerable<InterfaceConnectionInfo> enumerateInterfaceConnections = NativeWifi.EnumerateInterfaceConnections();
                if (enumerateInterfaceConnections.Count() == 0)
                {
                    return;
                }
                var con = enumerateInterfaceConnections.FirstOrDefault();
                LogHelper.Info("Current Connect WiFi ReConnectWiFi: ProfileName:" + con.ProfileName);
                var result = NativeWifi.ConnectNetwork(con.Id, con.ProfileName, BssType.Infrastructure, null);
            }
            catch (Exception ex)
            {
                LogHelper.Info("ReConnectWiFi WiFi发生异常：" + ex.Message);
            }
        }
        public static string GetLocalIPAddress()
        {
            NetworkInterface[] fNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            NetworkInterface wirelessAdapter = fNetworkInterfaces.Where(p =>
            {
                CardType ct = GetCardType(p.Id);
                if (ct == CardType.Physical || ct == CardType.Wireless || ct == CardType.Unkown)
                {
                    if (p.OperationalStatus == OperationalStatus.Up &&
                        (p.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                         p.NetworkInterfaceType == NetworkInterfaceType.Wireless80211))
                    {
                        if (p.Description.Contains("Virtual"))
                        {
                            return false;
                        }
                        return true;
                    }
                }
                return false;
            }
            ).FirstOrDefault();
            if (wirelessAdapter != null)
            {
                return GetIPAddress(wirelessAdapter);
            }
            return "0.0.0.0";
        }

        public static int IPAddressToInt(string addre)
        {
            if (string.IsNullOrWhiteSpace(addre))
            {
                return 0;
            }
            byte[] bytes = new byte[4];
            bytes[3] = Convert.ToByte(addre.Split('.')[0]);
            bytes[2] = Convert.ToByte(addre.Split('.')[1]);
            bytes[1] = Convert.ToByte(addre.Split('.')[2]);
            bytes[0] = Convert.ToByte(addre.Split('.')[3]);
            return BitConverter.ToInt32(bytes);
        }
        /// <summary>
        /// Splits on colons and keeps the first byte of each hex part in written order, so
        /// "AA:BB:CC:DD:EE:0F" yields 0xAA through 0x0F. A part with an odd number of digits, or
        /// fewer than six parts, throws.
        /// </summary>
        public static byte[] MacAddressStringToByte(string addre)
        {
            byte[] bytes = new byte[6];
            bytes[5] = Convert.FromHexString(addre.Split(':')[5])[0];
            bytes[4] = Convert.FromHexString(addre.Split(':')[4])[0];
            bytes[3] = Convert.FromHexString(addre.Split(':')[3])[0];
            bytes[2] = Convert.FromHexString(addre.Split(':')[2])[0];
            bytes[1] = Convert.FromHexString(addre.Split(':')[1])[0];
            bytes[0] = Convert.FromHexString(addre.Split(':')[0])[0];
            return bytes;
        }
        /// <summary>
        /// Maps one hex digit character to its value from its character code: digits subtract 48,
        /// uppercase letters 55 and lowercase letters 87. So '7' gives 7, 'B' (66) gives 11 and 'b'
        /// (98) gives 11; other characters are not checked.
        /// </summary>
        public static int GetHexVal(char hex)
        {
            int val = hex;
            return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
        }
        /// <summary>
        /// Result of HaveWiFiDirect; its values match the numbers in that method's summary.
        /// </summary>
        public enum WiFiDirectCheckResult
        {
            CheckFail = 0,
            NotHave = 1,
            HaveButCantUse = 2,
            HaveCanUse = 3
        }

    }
}
