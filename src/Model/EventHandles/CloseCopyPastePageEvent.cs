namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 关闭共享剪贴板页面通知
    /// </summary>
    public class CloseCopyPastePageEvent
    {

    }
}
