namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 连接WIFI事件
    /// </summary>
    public class OpenWLANEvent
    {
    }
}
