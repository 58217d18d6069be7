namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 主窗体丢失焦点事件
    /// </summary>
    public class MainWindowDeactivateEvent
    {
    }
}
