
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    /// <summary>
    /// Carries the paired device message plus its accompanying raw JSON text.
    /// </summary>
    public class Device_Pair_Event
    {
        /// <summary>
        /// 配对成功的设备
        /// </summary>
        public SDKMsgInfo device { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public string jsonData { get; set; }
    }
}
