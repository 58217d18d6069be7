/*
 * Traffic sample: packet total, throughput in MBps, and the measured time window.
 */
using System;

namespace ValvaTo.Model
{
    public class TrafficMonitorResult
    {
        public long TotalPacket { get; set; }
        public double MBps { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
