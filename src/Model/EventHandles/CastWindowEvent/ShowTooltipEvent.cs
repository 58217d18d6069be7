/*
 * Carries tooltip text and a flag saying whether to show it.
 */
namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    /// <summary>
    /// 显示提示消息
    /// </summary>
    public class ShowTooltipEvent
    {
        public string Tooltip { get; set; }
        public bool Show { get; set; }
    }
}
