namespace ValvaTo.Model.EventHandles.CmdEvent
{
    /// <summary>
    /// 设备退出
    /// </summary>
    public class Device_Exit_Cmd_Event
    {
    }
}
