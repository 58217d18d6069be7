/*
 * PC-side stop-cast request; StopConnect defaults to false and travels with the cast-desktop flow
 * type.
 */
using ValvaTo.Enums;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// Pc发起停止投屏请求(断开连接)
    /// </summary>
    public class StopPCCastEvent 
    {
        public bool StopConnect { get; set; } = false;
        public CastDesktopFlowType CastDesktopFlowType { get; set; }
    }
}
