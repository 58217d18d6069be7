
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    /// <summary>
    /// Carries a Wi-Fi connect message plus the device description as raw JSON.
    /// </summary>
    public class Wifi_Connect_Event
    {
        /// <summary>
        /// Wifi连接消息
        /// </summary>
        public SDKMsgInfo newData { get; set; }

        /// <summary>
        /// 设备json
        /// </summary>
        public string jsonData { get; set; }
    }
}
