namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 登录状态改变事件
    /// </summary>
    public class LoginServiceUpdateEvent
    {
    }
}
