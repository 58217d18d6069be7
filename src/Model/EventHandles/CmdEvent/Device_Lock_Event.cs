/*
 * Pairs a raw integer lock state with the DeviceType it applies to; no enum constrains the state
 * values.
 */
using ValvaTo.Enums;

namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Device_Lock_Event
    {
        /// <summary>
        /// 设备启用锁定状态
        /// </summary>
        public int state { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType DeviceType { get; set; }
    }
}
