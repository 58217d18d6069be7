using ValvaTo.Model.EventHandles.CastWindowEvent;

namespace ValvaTo.Model.Cast.Request
{
    /// <summary>
    /// 流量监控请求数据
    /// </summary>
    public class TrafficMonitorReqPayload
    {
        /// <summary>
        /// 流量监控标记
        /// </summary>
       public TrafficMonitorActionType flag { get; set; }

    }
}
