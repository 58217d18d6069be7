using System;

namespace ValvaTo.Model.EventHandles.SmartControlEvent
{
    /// <summary>
    /// 开始超级输入
    /// </summary>
    public class BeginSmartControlEvent
    {
        /// <summary>
        /// 被操作窗体句柄
        /// </summary>
        public nint RemoteWindowHandle { get; set; }
    }
}
