namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 断开投屏连接事件
    /// </summary>
    public class DisconnectFromTVEvent
    {
    }
}
