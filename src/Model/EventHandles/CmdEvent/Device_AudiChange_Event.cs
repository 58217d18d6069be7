/*
 * The state is a raw integer with no enum, so handlers must compare it against numeric values.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Device_AudiChange_Event
    {
        /// <summary>
        /// 扬声器状态https://learn.microsoft.com/en-us/windows/win32/api/mmdeviceapi/ne-mmdeviceapi-device_state
        /// </summary>
        public int State { get; set; }
    }
}
