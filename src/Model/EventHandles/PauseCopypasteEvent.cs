namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 暂停CopyPaste
    /// </summary>
    public class PauseCopypasteEvent
    {

    }
}
