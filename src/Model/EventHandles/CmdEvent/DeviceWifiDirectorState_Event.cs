
/*
 * Wraps a single SDKMsgInfo holding the Wi-Fi direct state message.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class DeviceWifiDirectorState_Event
    {
        /// <summary>
        /// wifi直连状态消息
        /// </summary>
        public SDKMsgInfo newData { get; set; }
    }
}
