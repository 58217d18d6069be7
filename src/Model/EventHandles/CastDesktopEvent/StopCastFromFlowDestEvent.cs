/*
 * Event that names the flow type behind a stop request. The only constructor requires that value,
 * so every instance carries a flow type.
 */
using ValvaTo.Enums;

namespace ValvaTo.Model.EventHandles.CastDesktopEvent
{
    /// <summary>
    /// 来自播放窗口的退出
    /// </summary>
    public class StopCastFromFlowDestEvent
    {
        /// <summary>
        /// 描述当前触发退出事件的流程类型（若目标流程类型与该类型不匹配，则不退出）
        /// </summary>
        public CastDesktopFlowType FlowType { get; set; }
        public StopCastFromFlowDestEvent(CastDesktopFlowType castDesktopFlowType)
        {
            FlowType = castDesktopFlowType;
        }
    }
}
