/*
 * Event payload carrying clipboard text to share, as a public field.
 */
namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 发送共享剪贴板
    /// </summary>
    public class SendShareCopyPasteEvent
    {
        public string ShareContent;
    }
}
