using ValvaTo.Model.EventHandles;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 关闭投射码输入框焦点事件
    /// </summary>
    public class CodeInputBoxDisableFocusEvent
    {
    }
}
