namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 打开帮助中心的事件
    /// </summary>
    public class OpenHelpCenterEvent
    {
    }
}
