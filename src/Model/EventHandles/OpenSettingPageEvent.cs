namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 打开设置页面的事件
    /// </summary>
    public class OpenSettingPageEvent
    {
    }
}
