
/*
 * Event payload for closing the right-side panel, carrying a ChildPage.
 */
namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 关闭右侧的弹窗页
    /// </summary>
    public class CloseSubViewEventHandle 
    {
        public ChildPage NavigateTo { get; set; }
    }
}
