namespace ValvaTo.Model.EventHandles.CmdEvent
{
    /// <summary>
    /// Carries the HID link flags together with whether HID control should be enabled.
    /// </summary>
    public class RequestHidControl_Event
    {
        /// <summary>
        /// Hid连接状态
        /// </summary>
        public bool VisibilityHidIsConnected { get; set; }
        /// <summary>
        /// Hid正在连接
        /// </summary>
        public bool VisibilityHidIsConnecting { get; set; }
        /// <summary>
        /// 启用Hid控制状态
        /// </summary>
        public bool EnableHid { get; set; }
    }
}
