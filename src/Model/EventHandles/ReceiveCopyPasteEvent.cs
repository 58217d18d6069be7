namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 接收到共享剪贴板
    /// </summary>
    public class ReceiveCopyPasteEvent
    {
        /// <summary>
        /// 共享剪贴板内容
        /// </summary>
        public string CopyPasteContent { get; set; }

        /// <summary>
        /// 发送端名称
        /// </summary>
        public string DeviceName { get; set; }
    }
}
