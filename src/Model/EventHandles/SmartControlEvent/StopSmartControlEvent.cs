namespace ValvaTo.Model.EventHandles.SmartControlEvent
{
    /// <summary>
    /// 停止超级输入
    /// </summary>
    public class StopSmartControlEvent
    {
    }
}
