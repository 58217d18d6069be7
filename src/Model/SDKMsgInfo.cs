/*
 * Describes one message from the SDK layer, mapped to JSON with Newtonsoft.Json; msgid selects the
 * message kind and the other members carry whichever fields that kind fills in. msgidDetail turns
 * msgid into a short Chinese label through GetMsg, and GetTransDeviceId builds a key for the
 * transfer peer from mac, or from ip and port when mac is blank. Members map to JSON keys by their
 * own names, except deviceVersion, which is read from the version key.
 */
using Newtonsoft.Json;
using ValvaTo.Enums;
using System;

namespace ValvaTo.Model
{
    public class SDKMsgInfo
    {
        public int socketid { get; set; }
        public int retry { get; set; }
        /// <summary>
        /// Kept as a raw int so ids unknown to MSG_ID still deserialize; GetMsg then returns an
        /// empty label for them.
        /// </summary>
        public int msgid { get; set; }
        /// <summary>
        /// Computed on every read and has no setter, so Newtonsoft writes it out but never fills it
        /// from JSON.
        /// </summary>
        public string msgidDetail
        {
            get
            {
                return GetMsg(msgid);
            }
        }
        public string msg { get; set; }
        public int paire { get; set; }
        public int hidenable { get; set; }
        public int a2dpenable { get; set; }
        /// <summary>
        /// Key indices are long, so values beyond the int range deserialize without overflow.
        /// </summary>
        public long keyindex { get; set; }
        public long oldkeyindex { get; set; }
        public long newkeyindex { get; set; }
        public string phoneip { get; set; }
        public string commport { get; set; }
        public string dataport { get; set; }
        public string key { get; set; }
        public string mac { get; set; }
        public string bluetoothname { get; set; }
        public string sdkversion { get; set; }
        public int istransferfile { get; set; }
        public int hasPassword { get; set; }
        public int state { get; set; }
        public string name { get; set; }
        public int count { get; set; }
        public string ssip { get; set; }
        public string pwd { get; set; }
        public string ip { get; set; }
        public string port { get; set; }
        public int connect_method { get; set; }
        public string dev_name { get; set; }

        public ValvaTo.Enums.DeviceType dev_type { get; set; }
        public string clientversion { get; set; }
        /// <summary>
        /// Filled from the JSON key version, not deviceVersion, and kept apart from sdkversion and
        /// clientversion.
        /// </summary>
        [JsonProperty("version")]
        public string deviceVersion { get; set; }
        public string p2p_mac { get; set; }
        public string p2p_name { get; set; }
        public string dev_id { get; set; }
        /// <summary>
        /// Array of CmdRDeviceInfo entries; stays null when the message carries no list key.
        /// </summary>
        public CmdRDeviceInfo[] list { get; set; }

        /// <summary>
        /// Casts msgId to MSG_ID and returns a fixed label; ids with no label, such as None,
        /// Device_Brightness and several others, as well as any value outside the enum, yield an
        /// empty string. The method reads no instance state, so any id can be passed, not only
        /// msgid.
        /// </summary>
        public string GetMsg(int msgId)
        {
            string ret = string.Empty;
            // Casting an int to an enum never throws, so unknown ids reach the default branch.
            switch ((MSG_ID)msgId)
            {
                case MSG_ID.None:
                    break;
                case MSG_ID.Device_Init: ret = "初始化信息"; break;
                case MSG_ID.Device_watcher: ret = "扫描到设备通知"; break;
                case MSG_ID.Device_Exit: ret = "退出"; break;
                case MSG_ID.Device_Lock: ret = "锁屏信息"; break;
                case MSG_ID.Device_Brightness:
                    break;
                case MSG_ID.Device_AudioChange: ret = "音频源切换"; break;
                case MSG_ID.Device_Init_airplay:
                    break;
                case MSG_ID.Device_Stop_watcher: break;
                case MSG_ID.Device_Pair: ret = "开始配对"; break;
                case MSG_ID.Device_Pair_OK: break;
                case MSG_ID.Device_Pair_ERROR: ret = "配对失败"; break;
                case MSG_ID.Device_Refuse: ret = "拒绝"; break;
                case MSG_ID.Device_Connect: ret = "开始连接"; break;
                case MSG_ID.Device_Hid_SUCCESSED: ret = "hid 连接成功"; break;
                case MSG_ID.Device_Hid_DISCONNECT: ret = "hid 连接失败"; break;
                case MSG_ID.Device_Hid_RECONNECT: ret = "hid 重连"; break;
                case MSG_ID.Device_A2dp_SUCCESSED: ret = "a2dp 连接成功"; break;
                case MSG_ID.Device_A2dp_DISCONNECT: ret = "a2dp 连接断开"; break;
                case MSG_ID.Phone_Call_State: ret = "电话状态"; break;
                case MSG_ID.Server_Airplay_Size: ret = "airplay 编码大小改变"; break;
                case MSG_ID.Server_Airplay_Decoder: ret = "投屏数据"; break;
                case MSG_ID.Server_Airplay_playStream: ret = "airplay 流播放"; break;
                case MSG_ID.Server_Airplay_stopStream: ret = "airplay 流停止"; break;
                case MSG_ID.Server_Airplay_playReCall: ret = "播放时的回调（进度）"; break;
                case MSG_ID.Server_Airplay_diconnect: ret = "airplay 断开"; break;
                case MSG_ID.Server_Airplay_connect: ret = "airplay 连接"; break;
                case MSG_ID.Server_Airplay_Lock: ret = "airplay 息屏"; break;
                case MSG_ID.Server_Airplay_UnLock: ret = "airplay 亮屏"; break;
                case MSG_ID.Device_BluetoothWifi_State: ret = "蓝牙WIFI状态"; break;
                case MSG_ID.Android_Video_Size: ret = "android视频大小改变"; break;
                case MSG_ID.Device_Bluetooth_list: ret = "蓝牙列表"; break;
                // Bluetooth_Mac, Device_FileTransfe_Start and Device_Init all map to the same
                // label, so the label alone cannot tell them apart.
                case MSG_ID.Bluetooth_Mac: ret = "初始化信息"; break;
                case MSG_ID.Bluetooth_Remove_error: ret = "本机蓝牙"; break;
                case MSG_ID.Device_FileTransfer: ret = "手机请求文件传输"; break;
                case MSG_ID.Device_BluetoothOff:
                    break;
                case MSG_ID.Android_Video_Decoder:
                    break;
                case MSG_ID.Device_Mirror_Start: ret = "开始投屏"; break;
                case MSG_ID.Device_FileTransfe_Start: ret = "初始化信息"; break;
                case MSG_ID.Device_Port: ret = "主动投屏 或 文件传输 端口通知"; break;
                case MSG_ID.Disconnect_Ok: ret = "PC和手机Seocket断开成功的通知"; break;
                case MSG_ID.Diconnect_mirror: ret = "断开投屏成功"; break;
                case MSG_ID.Show_PairDevice: ret = "显示配对选择列表"; break;
                case MSG_ID.PairDevice_Check: ret = "配对设备校验"; break;
                case MSG_ID.A2dpSnk_loss: ret = "snk 丢失 提示用户删除配对 重新配对才可以连接a2dp"; break;
                case MSG_ID.Watcher_error: ret = "watchaer失败提示检测(开关)蓝牙 后重启"; break;
                case MSG_ID.ClientVersionCheck: ret = "版本不匹配手机app版本低"; break;
                case MSG_ID.Socket_Active_OK: ret = "断线连接成功"; break;
                case MSG_ID.Socket_Active_Error: ret = "掉线"; break;
                case MSG_ID.Socket_Disconnect: ret = "网络错误"; break;
                case MSG_ID.Wifi_CONNECT:
                    break;
                case MSG_ID.RequestHidCtrol:
                    break;
                default:
                    break;
            }
            return ret;
        }
        /// <summary>
        /// 构建传输对象的Id
        /// </summary>
        /// <remarks>
        /// 规则：IP:PORT 例如 192.168.1.105:7735
        /// </remarks>
        /// <returns></returns>
        public string GetTransDeviceId()
        {
            // A non-blank mac wins, with colons stripped: for example AA:BB:CC:DD:EE:FF becomes
            // AABBCCDDEEFF. A null, empty or whitespace mac falls back to ip plus port.
            if (string.IsNullOrWhiteSpace(mac))
            {
                // Concatenated directly with no separator inserted here, so the IP:PORT form
                // depends on what GetIPString and GetPortString return.
                var ip = ServiceSystem.GetIPString(this.ip);
                var port = ServiceSystem.GetPortString(this.port);
                return ip + port;
            }
            else
                return mac.Replace(":", "");
        }
    }
}
