using ValvaTo.Model.Cast.Request;

namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 流量监控返回类
    /// </summary>
    public class TrafficMonitorResPayload : BusinessResponseBasePayload
    {
        /// <summary>
        /// 流量监控标记
        /// </summary>
        public TrafficMonitorActionType flag { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public long startTimestamp { get; set; } = 0;

        /// <summary>
        /// 关闭时间
        /// </summary>
        public long stopTimestamp { get; set; } = 0;

        /// <summary>
        /// 总数据包
        /// </summary>
        public long totalPackage { get; set; } = 0;

        /// <summary>
        /// 网速Mb/s
        /// </summary>
        public double MBps = 0.0;

    }
}
