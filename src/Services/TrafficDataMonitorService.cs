/*
 * Measures incoming UDP throughput on a fixed port and also accepts byte arrays through a channel.
 * The constructor binds the socket and starts three background loops. The first receives datagrams
 * and adds each length to both counters. The second samples myCounter once a second and records
 * the MBps figure while a window is running. The third drains the channel and discards what it
 * reads. StartMonitor opens a window by resetting the stopwatch, samples and counter; StopMonitor
 * closes it, recycles the channel and returns the counter total with the peak per-second rate.
 */
using ValvaTo.Helper;
using ValvaTo.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace ValvaTo.Services
{
    public class TrafficDataMonitorService
    {
        /// <summary>
        /// Each int is widened to long before summing, so the total does not overflow int even when
        /// the entries together pass int.MaxValue.
        /// </summary>
        public long TotalDataSize => dataList.Select(t => (long)t).Sum();

        private ConcurrentBag<int> dataList = new();
        /// <summary>
        /// The two counters see the same datagram lengths but are drained differently: counter only
        /// at StartMonitor and StopMonitor, myCounter every second by the sampler.
        /// </summary>
        private ThroughputCounter counter = new();
        private ThroughputCounter myCounter = new();
        private Stopwatch stopwatch;
        private object addObj = new object();
        /// <summary>
        /// WriteData writes here; StopMonitor completes this channel and swaps in a new one,
        /// because a completed channel rejects further writes.
        /// </summary>
        private Channel<byte[]> dataChanncel = Channel.CreateUnbounded<byte[]>();
        /// <summary>
        /// Bound by the constructor, exposed through Port and placed in the bizPorts list of the
        /// device check response.
        /// </summary>
        private readonly ushort port = 9527;

        private long totalDataSize = 0;
        private const long MaxSizeCount = 3072L;
        DateTime monitorStartTime;
        DateTime monitorStopTime;
        
        public DateTime MonitorStartTime => monitorStartTime;

        public DateTime MonitorStopTime => monitorStopTime;
        public ushort Port => port;

        private readonly UdpClient listener;

        public TrafficDataMonitorService()
        {
            // Binds every local interface on the fixed port, so creating a second instance while
            // the port is in use throws SocketException.
            listener = new UdpClient(port);
            // NAT traversal is a Windows socket option; elsewhere the socket goes without it.
            if (OperatingSystem.IsWindows())
            {
                listener.AllowNatTraversal(true);
            }
            IPEndPoint point = new IPEndPoint(IPAddress.Any, 0);
            // 设置缓冲区大小 10 MB
            listener.Client.ReceiveBufferSize = 10 * 1024 * 1024; 
            listener.Client.SetSocketOption(
                SocketOptionLevel.IP,
                SocketOptionName.IpTimeToLive,
                true);
            // The receive loop runs outside any measuring window too. Packets that arrive between
            // windows go into counter, which StartMonitor resets, so a window counts only its own.
            Task.Run(async () =>
            {
                AppService.Instance.TraceWriteline("等待接收数据");
                while (true)
                {
                    // The loop has no exit, and each datagram's length, not its content, is all
                    // that gets counted.
                    var result = await listener.ReceiveAsync();
                    counter.Add(result.Buffer.Length);
                    myCounter.Add(result.Buffer.Length);
                }
            });

            Task.Run(async () =>
            {
                while (true)
                {
                    // Sampling every second makes each bytesPerSecond a rate. For
                    // example, 3,145,728 bytes gives 3.00 MBps (24.00 Mbps).
                    await Task.Delay(System.TimeSpan.FromSeconds(1));
                     var bytesPerSecond = myCounter.SampleAndReset();
                    var megabytesPerSecond =  bytesPerSecond / 1024d / 1024d;
                    // Before the first StartMonitor the stopwatch is null, so samples are dropped
                    // even though myCounter is still reset. StartMonitor does not reset myCounter,
                    // so the first sample in a window can include bytes received just before it
                    // started.
                    if (stopwatch != null && stopwatch.IsRunning)
                    {
                        traffice.Add(megabytesPerSecond);
                        AppService.Instance.TraceWriteline($"{megabytesPerSecond:0.00}MBps ({megabytesPerSecond * 8:0.00}Mbps)");
                    }
                }
            });

            CreateCumser();
        }

        private void CreateCumser()
        {
            Task.Run(async () =>
            {
                // WaitToReadAsync returns false once the writer is completed and the buffer is
                // empty, which ends this loop and lets StopMonitor's await on Reader.Completion
                // finish.
                while (await dataChanncel.Reader.WaitToReadAsync())
                {
                    var data = await dataChanncel.Reader.ReadAsync();
                }
            });
        }

        /// <summary>
        /// 开始流量统计
        /// </summary>
        /// <param name="finishAction"></param>
        /// <param name="monitorTimeout">监测超时时间，单位毫秒</param>
        public void StartMonitor(Action<long> finishAction, int monitorTimeout = 3000)
        {
            // StartMonitor resets all per-window state, the byte counter included. finishAction is
            // not stored, and the timeout value is kept but not enforced here.
            monitorStartTime = DateTime.Now;
            // A fresh Stopwatch per window; its IsRunning flag is what lets the sampler record
            // rates into traffice.
            stopwatch = new Stopwatch();
            traffice.Clear();
            stopwatch.Start();
            totalDataSize = 0;
            dataList.Clear();
            // The returned value is thrown away, which drops bytes counted between windows.
            counter.SampleAndReset();
            AppService.Instance.TraceWriteline($"流量监控服务已启动");
            _monitorTimeout = monitorTimeout;
            packetCount = 0;
        }

        private int _monitorTimeout = 0;

        List<double> traffice = new List<double>();
        /// <summary>
        /// 结束流量统计
        /// </summary>
        public async Task<TrafficMonitorResult> StopMonitor(bool cancel = false)
        {
            // Cancel matters only when isMonitoringTimeout is set; then canelMonitor is raised and
            // the stop waits for stopMonitotTimeoutCTS before going on.
            if (cancel)
            {
                if (isMonitoringTimeout)
                {
                    canelMonitor = true;
                    await stopMonitotTimeoutCTS.Task;
                    isMonitoringTimeout = false;
                }
            }

            // Order matters: the old consumer must finish draining before the channel is replaced
            // and a new consumer started, so every later WriteData reaches a live reader.
            dataChanncel.Writer.Complete();
            await dataChanncel.Reader.Completion;
            dataChanncel = Channel.CreateUnbounded<byte[]>();
            CreateCumser();
            // A null stopwatch means no StartMonitor call has happened yet; the channel is
            // recycled anyway and the caller gets null.
            if (stopwatch == null)
            {
                return null;
            }

            monitorStopTime = DateTime.Now;
            stopwatch.Stop();
            // packetCount takes whatever counter accumulated from datagram lengths since
            // StartMonitor, and the read resets it.
            packetCount = counter.SampleAndReset();
            AppService.Instance.TraceWriteline($"服务已停止，开始时间：{monitorStartTime.ToString("HH:mm:ss fff")},结束时间：{monitorStopTime.ToString("HH:mm:ss ffff")}总耗时:{stopwatch.Elapsed.TotalMilliseconds} 毫秒,总包数量:{packetCount}");
            AppService.Instance.TraceWriteline($"总流量数据大小：{totalDataSize} 字节");
            return new TrafficMonitorResult()
            {
                TotalPacket = packetCount,
                StartTime = monitorStartTime,
                EndTime = monitorStopTime,
                MBps = traffice.Count > 0 ? traffice.Max() : 0
            };
        }

        private bool isMonitoringTimeout = false;
        private TaskCompletionSource stopMonitotTimeoutCTS = new TaskCompletionSource();

        private long packetCount = 0;
        private bool canelMonitor = false;
        /// <summary>
        /// Because the channel is unbounded, the write completes without waiting for space.
        /// Failures, such as writing to a completed channel, are logged rather than thrown.
        /// </summary>
        public async Task WriteData(byte[] data)
        {
            try
            {
                await dataChanncel.Writer.WriteAsync(data);
            }
            catch (Exception exp)
            {
                LogHelper.Info("写入流量检测包发生错误", exp);
            }
        }
    }
}
