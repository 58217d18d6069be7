/*
 * Keeps one TCP session with a screen device, framing every message as a one-byte type, a
 * four-byte big-endian length and a body (usually UTF-8 JSON), and reassembling received bytes
 * into whole packets that are dispatched by their type byte. Each request method stores a fresh
 * TaskCompletionSource in a field, sends its packet and awaits that source, and GetResponseData
 * completes it when a reply with the matching JSON "cmd" arrives, so only one call of each kind
 * can be pending at a time. Connect must succeed before the other requests, because sends are
 * skipped while disconnected and the await then ends only through the cancellation token or a
 * timeout. Every received packet refreshes a shared liveness timestamp and may send a heartbeat,
 * and a background loop watches that timestamp, reconnecting and re-registering when it goes
 * stale. Screen and audio capture callbacks forward media over the same connection only while the
 * casting flag is set.
 */
using HPSocket;
using HPSocket.Tcp;
using Newtonsoft.Json.Linq;
using ValvaTo.DllAPI.Capture;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Helper.Utils;
using ValvaTo.Model;
using ValvaTo.Model.Capture;
using ValvaTo.Model.Cast.Request;
using ValvaTo.Models;
using ValvaTo.Network;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ValvaTo.Services
{
    /// <summary>
    /// One instance owns one HPSocket TCP client; all request, receive, heartbeat and capture state
    /// below is shared by the event handlers and the public methods.
    /// </summary>
    public class CastService:IDisposable
    {
        private const int DEFAULT_BIRTATE = 10000000;
        /// <summary>
        /// TCP连接对象
        /// </summary>
        private ITcpClient tcpClient;
        /// <summary>
        /// TCP连接过程中提示回调
        /// </summary>
        private Action<int> TcpConnectErrorAction { get; set; }
        /// <summary>
        /// TCP连接成功回调
        /// </summary>
        private Action TcpConnectSuccessAction { get; set; }
        /// <summary>
        /// 响应回调
        /// </summary>
        private Action<CastBaseResponse> CastCallback;

        /// <summary>
        /// 透传数据回调
        /// </summary>
        private Action<string> TransDataCallback;
        /// <summary>
        /// 触控数据回调
        /// </summary>
        private Action<byte[]> TouchDataCallback;

        /// <summary>
        /// TCP成功连接异步管理器
        /// </summary>
        private TaskCompletionSource<bool> connectionCTS;
        /// <summary>
        /// 接收服务端消息异步管理器
        /// </summary>
        private TaskCompletionSource<bool> receiveHearbeatCTS;

        /// <summary>
        /// 设备注册异步管理器
        /// </summary>
        private TaskCompletionSource<DeviceRegisterResponse> deviceRegisterTCS;
        /// <summary>
        /// 网络通道确认异步管理器
        /// </summary>
        private TaskCompletionSource<CastResult<ChannelConfirmResponse>> channelConfirmCTS;
        /// <summary>
        /// 设备端口通知异步管理器
        /// </summary>
        private TaskCompletionSource<BusinessPortResponse> businessPortCTS;
        /// <summary>
        /// 准本投屏异步管理器
        /// </summary>
        private TaskCompletionSource<PrepareCastResponse> prepareCaseCTS;
        /// <summary>
        /// 开始投屏异步管理器
        /// </summary>
        private TaskCompletionSource<StartCastResponse> startCastCTS;
        /// <summary>
        /// 停止投屏异步管理器
        /// </summary>
        private TaskCompletionSource<StopCastResponse> stopCastCTS;
        /// <summary>
        /// 断开连接异步管理器
        /// </summary>
        private TaskCompletionSource<DisconnectResponse> disconnectCTS;
        /// <summary>
        /// 停止TCP连接异步管理器
        /// </summary>
        private TaskCompletionSource<bool> stopTcpClientCTS;
        /// <summary>
        /// 相应分包数据缓冲区
        /// </summary>
        private readonly List<byte> _packetData = new List<byte>();
        /// <summary>
        /// Set when a stop reply (cmd 25) arrives while no StopCast is waiting; StopCast then skips
        /// sending its own stop request and clears the flag, and StartCast clears it for the next
        /// session.
        /// </summary>
        private bool stopFromTV = false;
        /// <summary>
        /// Set when a disconnect message (cmd 5) arrives while no Disconnect is waiting; it makes
        /// TcpClient_OnClose report cmd 1 through CastCallback and makes Disconnect return success
        /// without sending, and BusinessPort clears it.
        /// </summary>
        private bool disconnectFromTV = false;
        /// <summary>
        /// 是否正在投屏
        /// </summary>
        private bool m_IsCasting = false;
        /// <summary>
        /// 是否正在采集视频流进行投屏
        /// </summary>
        private bool m_VideoCapturing = false;
        /// <summary>
        /// 是否正在采集音频流进行投屏
        /// </summary>
        private bool m_AudioCapturing = false;
        /// <summary>
        /// 当前视频投屏SrcId
        /// </summary>
        private IntPtr m_CaptureScreenIntptr = IntPtr.Zero;
        /// <summary>
        /// 当前投屏的显示设备标识
        /// </summary>
        private ResponseDeskVideo m_DeskVideo;
        /// <summary>
        /// 当前音频投屏SrcId
        /// </summary>
        private IntPtr m_CaptureAudioIntptr = IntPtr.Zero;
        /// <summary>
        /// 当前投屏的音频采集设备标识
        /// </summary>
        private ResponseAudio m_DeskAudio;
        /// <summary>
        /// 发送心跳消息异步管理器
        /// </summary>
        private CancellationTokenSource m_SendingHeartBeatCTS;
        /// <summary>
        /// Set true by SetAlive each time it sends a heartbeat; CheckHeartBeat loops only while it
        /// is true, and TcpClient_OnClose and the start of a reconnection clear it.
        /// </summary>
        private bool isSendingHearBeat = false;
        /// <summary>
        /// 上次接收到心跳的时间
        /// </summary>
        private DateTime receiveHeartBeatDateTime;
        /// <summary>
        /// 是否已经调用停止
        /// </summary>
        private bool haveCallStop = false;
        /// <summary>
        /// Sent as the decimal text body of each heartbeat and incremented afterwards, so after a
        /// reset to -1 by a stop or disconnect reply the heartbeats carry "-1", "0", "1" and so on.
        /// </summary>
        private long hbCount = -1;

        /// <summary>
        /// Cached by DeviceRegister so the reconnection in CheckHeartBeat can register again with
        /// the same identity.
        /// </summary>
        string _devId;
        string _devName;
        /// <summary>
        /// Cached version string, reused together with _devId and _devName when re-registering
        /// after a reconnect.
        /// </summary>
        string _version;

        /// <summary>
        /// Completed by GetTransferData when a DeviceStateCheck transfer reply arrives;
        /// DeviceStateCheck creates it and awaits it.
        /// </summary>
        TaskCompletionSource<BusinessModel<DeviceStateCheckResponsePayload>> deviceStateCheckCTS;
        /// <summary>
        /// Configures the client before any Connect: an 8192-byte socket buffer, NoDelay,
        /// asynchronous mode and a 3000 ms connection timeout. Connect therefore learns the outcome
        /// from TcpClient_OnConnect through connectionCTS rather than from its return value. The
        /// four handlers hooked here are unhooked again in Dispose.
        /// </summary>
        public CastService()
        {
            tcpClient = new TcpClient();
            tcpClient.SocketBufferSize = 8192;
            tcpClient.NoDelay = true;
            tcpClient.Async = true;
            tcpClient.ConnectionTimeout = 3000;
            tcpClient.OnPrepareConnect += TcpClient_OnPrepareConnect;
            tcpClient.OnConnect += TcpClient_OnConnect;
            tcpClient.OnReceive += TcpClient_OnReceive;
            tcpClient.OnClose += TcpClient_OnClose;
        }

        /// <summary>
        /// 服务器关闭表示网络断开(包含服务器可能存在的服务器关闭情况)
        /// </summary>
        private HandleResult TcpClient_OnClose(IClient sender, SocketOperation socketOperation, int errorCode)
        {
            Trace.WriteLine("CastService:服务端断开 TcpClient_OnClose");
            LogHelper.Info($"CastService:接收到服务端断开的消息 TcpClient_OnClose");
            try
            {
                if (sender == null)
                {
                    CastCallback?.Invoke(new CastBaseResponse() { cmd = 1 });
                    this.isSendingHearBeat = false;
                    this.receiveHearbeatCTS = null;
                    return HandleResult.Ok;
                }

                // A close nobody asked for, such as a dropped network, returns here and leaves
                // isSendingHearBeat set. The heartbeat loop then sees the stale timestamp and
                // starts reconnecting.
                if (!haveCallStop)
                    return HandleResult.Ok;
                Trace.WriteLine("没有发送心跳，不触发事件");
                // Ends the wait in StopTcpClient, which sets haveCallStop before stopping the
                // client so that this line is reached.
                this.stopTcpClientCTS?.TrySetResult(true);
                // Only a disconnect started by the device (cmd 5 with no pending Disconnect) is
                // reported to the caller as cmd 1; a close the caller requested itself is not
                // reported.
                if (disconnectFromTV)
                    CastCallback?.Invoke(new CastBaseResponse() { cmd = 1 });
                this.isSendingHearBeat = false;
                this.receiveHearbeatCTS = null;
                return HandleResult.Ok;
            }
            catch (Exception e)
            {
                LogHelper.Error("TcpClient_OnClose,Error.Message:" + e.StackTrace + ",StackTrace:" + e.StackTrace);
                return HandleResult.Error;
            }
        }

        /// <summary>
        /// Formats bytes as C# initializer text, emitting each value with a trailing ", ". For
        /// example {1, 2} gives "new byte[] { 1, 2, }" and an empty array gives "new byte[] { }".
        /// </summary>
        public string PrintByteArray(byte[] bytes)
        {
            var sb = new StringBuilder("new byte[] { ");
            foreach (var b in bytes)
            {
                sb.Append(b + ", ");
            }
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// _packetData holds every byte not yet consumed across calls, because one receive can
        /// carry part of a packet, exactly one, or several. Example: bytes 03 00 00 00 02 41 42
        /// have length bytes 00 00 00 02, which read as 2. The total is then 2 + 1 + 4 = 7, which
        /// equals the buffer size, so type 03 with body 41 42 is processed and the buffer is
        /// cleared.
        /// </summary>
        private HandleResult TcpClient_OnReceive(IClient sender, byte[] data)
        {

            try
            {

                // Appended before any check so that bytes from an earlier partial receive are
                // joined with this chunk.
                _packetData.AddRange(data);

                // Five bytes are needed for the type byte and the four length bytes; with fewer,
                // the header cannot be read yet.
                if (_packetData.Count < 5)
                    return HandleResult.Ok;

                while (true)
                {
                    // The length is sent in network (big-endian) order; reversing it gives
                    // BitConverter the little-endian order of the host it reads on.
                    var lenBytes = _packetData.GetRange(1, 4).ToArray();
                    Array.Reverse(lenBytes);
                    var dataLen = BitConverter.ToInt32(lenBytes, 0);
                    int totalPacketLength = dataLen + 1 + 4; // 加1是cmdType，加4是长度本身的4个字节
                    // A negative length (top bit set in the header) cannot be framed, so reception
                    // stops with Error.
                    if (dataLen < 0|| totalPacketLength> int.MaxValue)
                        return HandleResult.Error;
                    // Incomplete packet: the buffer is kept intact and the next receive appends
                    // the rest.
                    if (_packetData.Count < totalPacketLength)          // 分包
                        return HandleResult.Ignore;

                    // Exactly one packet is buffered: its body is copied out from offset 5 and the
                    // buffer is emptied after processing.
                    if (_packetData.Count == totalPacketLength)     // 正常包
                    {
                        var packetType = _packetData.GetRange(0, 1).First();
                        var rsp_bytes = _packetData.GetRange(5, dataLen).ToArray();
                        var rslt = OnProcessFullPacket(packetType, rsp_bytes);
                        _packetData.Clear();
                        return rslt;
                    }
                    else if (_packetData.Count > totalPacketLength)        // 错包

                    {
                        // More than one packet is buffered: the first is processed, its bytes are
                        // removed and the loop parses the remainder. Example: a 7-byte packet
                        // followed by 3 more bytes leaves 3 bytes, which is fewer than a header,
                        // so Ok is returned and the next receive completes it.
                        var packetType = _packetData.GetRange(0, 1).First();
                        var rsp_bytes = _packetData.GetRange(5, dataLen).ToArray();
                        var rslt = OnProcessFullPacket(packetType, rsp_bytes);
                        // On Error the processed packet is not removed, so reception stops with
                        // the buffer unchanged.
                        if (rslt == HandleResult.Error)
                            return rslt;
                        _packetData.RemoveRange(0, totalPacketLength);
                        if (_packetData.Count < 5)
                            return HandleResult.Ok;
                        //继续循环
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"TcpClient_OnReceive Error,Message:{ex.Message},StackTrace:{ex.StackTrace}");
                return HandleResult.Error;
            }

        }

        /// <summary>
        /// Starts a background loop that wakes every 2 seconds and exits as soon as
        /// isSendingHearBeat is false. When 4 seconds or more have passed since SetAlive last
        /// stamped the time, it reconnects and registers again. It is started from the PrepareCast
        /// reply and the DeviceStateCheck reply, and only while heartbeats are flowing; each call
        /// starts its own loop.
        /// </summary>
        private void CheckHeartBeat()
        {
            Task.Run(async () =>
             {
                 while (true)
                 {
                     await Task.Delay(2000);
                     if (!this.isSendingHearBeat)
                         break;
                     if ((DateTime.Now - this.receiveHeartBeatDateTime).TotalSeconds >= 4)
                     {
                         Trace.WriteLine($"距离接收上次心跳超过 6 秒，执行设备注册");

                         var cts = AppService.Instance.CreateCancellationTokenSource(5000);
                         // Cleared before reconnecting so that this loop, and any other started
                         // loop, exits at its next check unless SetAlive marks the link alive
                         // again after a successful reconnect.
                         isSendingHearBeat = false;

                         CastResult<bool> connectResult = null;
                         int connectCount = 1;

                         // Counts i down from 30 to 1. When i is a multiple of 5 (30, 25, 20, 15,
                         // 10, 5) it tries Connect with a 1-second token; otherwise it waits 1
                         // second, giving at most six attempts. Example: attempt 1 at i = 30, four
                         // waits for i = 29 to 26, then attempt 2 at i = 25.
                         for (var i = 30; i > 0; i--)
                         {

                             if (i % 5 == 0)
                             {
                                 cts = AppService.Instance.CreateCancellationTokenSource(1000);
                                 Trace.WriteLine($"开始第{connectCount}次断线重连");
                                 // Reuses the address and port that the previous Connect left on
                                 // the client.
                                 connectResult = await Connect(this.tcpClient.Address, this.tcpClient.Port, cts.Token);
                                 if (connectResult.Success)
                                 {
                                     Trace.WriteLine($"第{connectCount}次断线重连成功");
                                     break;
                                 }
                                 else
                                 {
                                     Trace.WriteLine($"第{connectCount}次短线重连失败，等待10s后，再次重连");
                                     connectCount++;
                                 }

                                 // Reports the remaining count after a failed attempt; a
                                 // successful attempt breaks out before reaching this line.
                                 this.TcpConnectErrorAction?.Invoke(i);
                             }
                             else
                             {
                                 await Task.Delay(1000);
                                 this.TcpConnectErrorAction?.Invoke(i);
                             }
                         }

                         // After success, DeviceRegister is sent with retry 1 and the cached
                         // identity. If registration fails, the outer loop ends and monitoring
                         // stops. If it succeeds, the loop keeps running only if SetAlive has set
                         // isSendingHearBeat again.
                         if (connectResult.Success)
                         {
                             Trace.WriteLine("断线重连成功后，开始发送设备注册消息");
                             cts = AppService.Instance.CreateCancellationTokenSource(5000);
                             var deviceRegisterResult = await DeviceRegister(this._devId, this._devName, 1, this._version, cts.Token);
                             if (deviceRegisterResult.Success)
                             {
                                 Trace.WriteLine("设备注册成功，重连成功");
                                 this.TcpConnectSuccessAction?.Invoke();
                             }
                             else
                             {
                                 Trace.WriteLine("设备注册失败，重连失败");
                                 break;
                             }
                         }
                         else
                         {
                             // All six attempts failed. Passing a null sender makes
                             // TcpClient_OnClose report cmd 1 and clear the heartbeat state; the
                             // operation and error code arguments are not read on that path.
                             this.TcpClient_OnClose(null, (SocketOperation)10060, -1);

                         }

                         connectResult = null;
                     }
                 }
             });



        }

        /// <summary>
        /// 处理完整的响应包数据的方法
        /// </summary>
        /// <param name="cmd">响应指令</param>
        /// <param name="data">响应数据</param>
        private HandleResult OnProcessFullPacket(byte cmd, byte[] data)
        {
            try
            {
                this.SetAlive();

                switch (cmd)
                {
                    case CMD.HEARTBEAT:
                        break;
                    case CMD.SYS:
                        this.GetResponseData(data);
                        break;
                    case CMD.BUSINESS:
                        this.GetResponseData(data);
                        break;
                    case CMD.TRANSFER:
                        this.GetTransferData(data);
                        break;
                    case CMD.MEDIA:
                        this.DecoderVideo(data);
                        break;
                    case CMD.TOUCH:
                        // The touch callback runs on the thread pool so the receive handler does
                        // not wait for it; data is a fresh array copied out of the buffer, so
                        // later buffer changes do not affect it.
                        Task.Run(() =>
                        {
                            TouchDataCallback?.Invoke(data);
                        });
                        break;
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"OnProcessFullPacket Error,Message:{e.Message},StackTrace:{e.StackTrace}");
                return HandleResult.Error;
            }

            return HandleResult.Ok;
        }


        /// <summary>
        /// Throttles heartbeats: only when more than 1 second has passed since the last stamp does
        /// it send one, restamp the time, advance hbCount, complete the wait in Connect and mark
        /// heartbeats as flowing. Example: packets at 0.0 s, 0.5 s and 1.2 s after a stamp send
        /// heartbeats only at 1.2 s. The stamp used by CheckHeartBeat can therefore trail the
        /// latest packet by up to 1 second.
        /// </summary>
        private void SetAlive()
        {
            if ((DateTime.Now - this.receiveHeartBeatDateTime).TotalSeconds > 1)
            {
                AppService.Instance.TraceWriteline($"心跳间隔大于1s,发送心跳包,Index:{this.hbCount}");
                var packet = this.MakeRequestPacket(this.hbCount.ToString(), CMD.HEARTBEAT);

                tcpClient.Send(packet, packet.Length);
                this.receiveHeartBeatDateTime = DateTime.Now;
                this.hbCount++;
                this.receiveHearbeatCTS?.TrySetResult(true);
                this.isSendingHearBeat = true;
            }

        }

        /// <summary>
        /// The frame body is the packet body minus its first 8 bytes; for example, a 1008-byte body
        /// yields a 1000-byte frame. A body shorter than 8 bytes makes the array size negative and
        /// throws, which OnProcessFullPacket turns into Error.
        /// </summary>
        private void DecoderVideo(byte[] data)
        {
            // The frame body is an 8-byte timestamp followed by the H.264 data.
            byte[] emptyPacket = new byte[data.Length - 8];
            Array.Copy(data, 8, emptyPacket, 0, emptyPacket.Length);

            // Only the frame bytes, without the 8-byte prefix, are passed to
            // SmartControlSDKService for decoding.
            SmartControlSDKService.Instance.Decoder(emptyPacket, emptyPacket.Length);
        }

        /// <summary>
        /// Stamps the time so that SetAlive and the heartbeat loop measure from the moment of
        /// connection. Because of that stamp, packets in the first second do not complete the new
        /// receiveHearbeatCTS. It is created before connectionCTS is completed because Connect
        /// reads it right after its first await returns.
        /// </summary>
        private HandleResult TcpClient_OnConnect(IClient sender)
        {
            try
            {
                receiveHeartBeatDateTime = DateTime.Now;
                Trace.WriteLine($"Tcp 连接成功");
                //发送消息后等待
                receiveHearbeatCTS = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                connectionCTS?.TrySetResult(true);

                return HandleResult.Ok;
            }
            catch (Exception e)
            {
                LogHelper.Error("TcpClient_OnConnect Error:" + e.Message + " , " + e.StackTrace);
                return HandleResult.Error;
            }
        }

        /// <summary>
        /// Accepts every connection attempt without any extra socket setup.
        /// </summary>
        private HandleResult TcpClient_OnPrepareConnect(IClient sender, IntPtr socket)
        {
            return HandleResult.Ok;
        }

        /// <summary>
        /// Works in two phases. First it waits for TcpClient_OnConnect to complete connectionCTS,
        /// which a cancelled token can instead complete with false. Then it waits up to 2 seconds
        /// for SetAlive to complete receiveHearbeatCTS, meaning the device sent something. A client
        /// that is already connected is stopped first with haveCallStop set, so a pending
        /// StopTcpClient wait can end on that close.
        /// </summary>
        public async Task<CastResult<bool>> Connect(string ip, ushort port, CancellationToken cancellationToken = default(CancellationToken))
        {

            try
            {
                this.haveCallStop = false;
                LogHelper.Info($"CastService---调用 Connect");
                if (tcpClient.IsConnected)
                {
                    this.haveCallStop = true;
                    tcpClient.Stop();
                }

                tcpClient.Address = ip;
                tcpClient.Port = port;
                connectionCTS = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

                // Only a non-default token is registered. The callback reads connectionCTS when it
                // fires, so a cancel in the second phase completes the replacement created below
                // and yields Common_Cancel.
                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register(() =>
                    {
                        AppService.Instance.TraceWriteline("取消连接");
                        connectionCTS?.TrySetResult(false);
                    });
                }
                // The client is asynchronous, so the result arrives through TcpClient_OnConnect.
                // If it never fires, only the cancellation token ends the next wait.
                bool tcpClientConnect = this.tcpClient.Connect();
                bool connectionResult = await connectionCTS.Task.ConfigureAwait(false);
                connectionCTS = null;

                if (!connectionResult)
                    return CastResult.BuildFailure<bool>("连接到大屏失败", CastResultCode.Common_Failure);

                // Null when cancellation won before TcpClient_OnConnect ran, or when
                // TcpClient_OnClose has already cleared it.
                if (receiveHearbeatCTS == null)
                    return CastResult.BuildFailure<bool>("连接到大屏失败", CastResultCode.Common_Failure);

                // A new source whose only purpose is to let the cancellation callback break the
                // heartbeat wait below.
                connectionCTS = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                // There are three outcomes: a received packet (through SetAlive) gives success,
                // cancellation gives Common_Cancel, and 2 seconds of silence gives Common_Failure.
                var taskResult = await Task.WhenAny(this.receiveHearbeatCTS.Task, this.connectionCTS.Task, Task.Delay(2000));
                if (taskResult == this.receiveHearbeatCTS.Task)
                {
                    return CastResult.BuildSuccess(true, CastResultCode.Common_Success);
                }
                else if (taskResult == this.connectionCTS.Task)
                {
                    return CastResult.BuildFailure<bool>("连接到大屏端失败", CastResultCode.Common_Cancel);
                }
                else
                {
                    return CastResult.BuildFailure<bool>("无法连接到设备", CastResultCode.Common_Failure);
                }
            }
            catch (TaskCanceledException)
            {
                return CastResult.BuildFailure<bool>("连接到大屏端失败", CastResultCode.Common_Cancel);
            }
            catch (Exception e)
            {
                return CastResult.BuildFailure<bool>("连接到大屏端失败", CastResultCode.Common_Failure);
            }
        }
        /// <summary>
        /// 停止连接
        /// </summary>
        public async Task<bool> StopTcpClient(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                LogHelper.Info($"CastService---调用 StopTcpClient");
                this.stopTcpClientCTS = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register(() =>
                    {
                        this.stopTcpClientCTS?.TrySetCanceled();
                    });
                }


                if (tcpClient.IsConnected)
                {
                    this.haveCallStop = true;
                    tcpClient.Stop();
                }
                else
                {
                    // Already closed: no close event will come to end the wait.
                    this.stopTcpClientCTS.TrySetResult(true);
                }

                bool result = await this.stopTcpClientCTS.Task.ConfigureAwait(false);
                this.stopTcpClientCTS = null;
                return result;
            }
            catch (Exception e)
            {
                LogHelper.Error("StopTcpClient Error.Message:" + e.Message + ",StackTrace:" + e.StackTrace);
                return false;
            }
        }
        /// <param name="dev_id">本机设备唯一标识</param>
        /// <param name="devName">本机名称</param>
        public async Task<CastResult<DeviceRegisterResponse>> DeviceRegister(string dev_id, string devName, int retry, string version, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                LogHelper.Info($"CastService---调用 DeviceRegister");
                this.deviceRegisterTCS = new TaskCompletionSource<DeviceRegisterResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register(() =>
                    {

                        this.deviceRegisterTCS?.TrySetCanceled();
                    });
                }

                this._devId = dev_id;
                this._devName = devName;
                this._version = version;

                DeviceRegistRequest request = new DeviceRegistRequest
                {
                    cmd = 0,
                    dev_id = dev_id,
                    dev_name = devName,
                    os = 2,
                    retry = retry,
                    version = version,
                    state = 1
                };

                byte[] packet = this.MakeRequestPacket(request, CMD.SYS);

                if (tcpClient.IsConnected)
                    tcpClient.Send(packet, packet.Length);

                DeviceRegisterResponse result = await this.deviceRegisterTCS.Task.ConfigureAwait(false);
                this.deviceRegisterTCS = null;

                if (result.state == DeviceRegisterState.Refuse)
                {
                    return CastResult.BuildFailure<DeviceRegisterResponse>("设备连接被拒绝", CastResultCode.BizLogic_DeviceRegister_Refused);
                }

                return CastResult.BuildSuccess(result, CastResultCode.Common_Success);
            }
            catch (TaskCanceledException exp)
            {
                return CastResult.BuildFailure<DeviceRegisterResponse>("取消连接" + exp.Message, CastResultCode.Common_Cancel);

            }
            catch (Exception exp)
            {
                return CastResult.BuildFailure<DeviceRegisterResponse>("设备注册超时" + exp.Message, CastResultCode.Common_Failure);
            }
        }

        /// <summary>
        /// Unlike the other requests, it sends with type byte 17 and limits its own wait to 3
        /// seconds. GetResponseData completes the source with an already built success result when
        /// a cmd 220 reply arrives. A cancelled token completes the task as Canceled, and WhenAny
        /// returns that task without throwing, so its status is checked explicitly.
        /// </summary>
        public async Task<CastResult<ChannelConfirmResponse>> ChannelConfirm(string mac, string deviceName, string version, string devId, ConnectMethod connectMethod, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                LogHelper.Info($"CastService---调用 ChannelConfirm");
                this.channelConfirmCTS = new TaskCompletionSource<CastResult<ChannelConfirmResponse>>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register((stte) =>
                    {
                        this.channelConfirmCTS?.TrySetCanceled();
                    }, false);
                }

                ChannelConfirmRequest request = new ChannelConfirmRequest
                {
                    cmd = 220,
                    dev_id = devId,
                    dev_name = deviceName,
                    os = 2,
                    dev_type = (int)DevType.MB,
                    version = 1,
                    state = 1,
                    dev_mac = mac,
                    connect_type = (int)NetConnectType.WIFI,
                    connect_method = (int)connectMethod,
                    taskId = ""
                };

                byte[] packet = this.MakeRequestPacket<ChannelConfirmRequest>(request, 17);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }

                var result = await Task.WhenAny(this.channelConfirmCTS.Task, Task.Delay(3000));
                if (result == this.channelConfirmCTS.Task)
                {
                    if (result.Status == TaskStatus.Canceled)
                    {
                        return CastResult.BuildFailure<ChannelConfirmResponse>("取消连接", CastResultCode.Common_Cancel);
                    }

                    this.channelConfirmCTS = null;
                    // The task is already complete because WhenAny returned it, so reading Result
                    // does not block.
                    return (result as Task<CastResult<ChannelConfirmResponse>>).Result;
                }
                else
                {
                    // On timeout the field is cleared, so a late cmd 220 reply finds no pending
                    // source and is dropped.
                    this.channelConfirmCTS = null;
                    return CastResult.BuildFailure<ChannelConfirmResponse>("网络通道确认超时", CastResultCode.Common_CallTimeout);
                }


            }
            catch (TaskCanceledException exp)
            {
                return CastResult.BuildFailure<ChannelConfirmResponse>("取消连接" + exp.Message, CastResultCode.Common_Cancel);

            }
            catch (Exception exp)
            {
                return CastResult.BuildFailure<ChannelConfirmResponse>("网络通道确认超时" + exp.Message, CastResultCode.Common_Failure);
            }
        }

        /// <summary>
        /// Clears disconnectFromTV so that a disconnect started by the device in an earlier session
        /// does not alter this session's close handling. It then sends cmd 26 with port1 0, the
        /// control port as port2 and the transfer port as port3, and waits without a timeout for
        /// the cmd 26 reply.
        /// </summary>
        public async Task<CastResult<BusinessPortResponse>> BusinessPort(string devId, int fileTransPort, int fileTransControlPort, string ipaddress, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {

                LogHelper.Info($"CastService---调用 BusinessPort");
                this.disconnectFromTV = false;

                this.businessPortCTS = new TaskCompletionSource<BusinessPortResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register(() =>
                    {
                        this.businessPortCTS?.TrySetCanceled();
                    });
                }

                BusinessPortRequest request = new BusinessPortRequest
                {
                    dev_id = devId,
                    os = 2,
                    port1 = 0,
                    port2 = fileTransControlPort,
                    cmd = 26,
                    port3 = fileTransPort,
                    ip = ipaddress
                };

                byte[] packet = this.MakeRequestPacket(request, CMD.BUSINESS);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }

                BusinessPortResponse result = await this.businessPortCTS.Task.ConfigureAwait(false);
                this.businessPortCTS = null;

                return CastResult.BuildSuccess(result, CastResultCode.Common_Success);
            }
            catch (TaskCanceledException exp)
            {
                return CastResult.BuildFailure<BusinessPortResponse>("取消连接" + exp.Message, CastResultCode.Common_Cancel);

            }
            catch (Exception exp)
            {
                return CastResult.BuildFailure<BusinessPortResponse>("通知业务端口超时" + exp.Message, CastResultCode.Common_Failure);
            }
        }
        /// <summary>
        /// 准备投屏，通知大屏关闭Socket，防止本次大文件影响下次通讯
        /// </summary>
        public async Task<CastResult<PrepareCastResponse>> PrepareCast(string devId, string mac, string ip, int fileTransPort, int fileTransControlPort, CancellationToken cancellationToken = default(CancellationToken))
        {

            try
            {
                LogHelper.Info($"CastService---调用 PrepareCast");
                this.prepareCaseCTS = new TaskCompletionSource<PrepareCastResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register(() =>
                    {
                        this.prepareCaseCTS?.TrySetCanceled();
                    });
                }

                PrepareCastRequest request = new PrepareCastRequest
                {
                    cmd = 203,
                    dev_id = devId,
                    ip = ip,
                    mac = mac,
                    os = 2,
                    port1 = 0,
                    port2 = fileTransControlPort,
                    port3 = fileTransPort,
                    state = 0
                };

                byte[] packet = this.MakeRequestPacket(request, CMD.BUSINESS);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }

                PrepareCastResponse res = await this.prepareCaseCTS.Task.ConfigureAwait(false);
                this.prepareCaseCTS = null;


                return CastResult.BuildSuccess(res, CastResultCode.Common_Success);
            }
            catch (TaskCanceledException exp)
            {
                return CastResult.BuildFailure<PrepareCastResponse>("取消连接" + exp.Message, CastResultCode.Common_Cancel);
            }
            catch (Exception exp)
            {
                return CastResult.BuildFailure<PrepareCastResponse>("准备投屏超时" + exp.Message, CastResultCode.Common_Failure);
            }
        }
        /// <summary>
        /// 开始投屏
        /// </summary>
        public async Task<CastResult<StartCastResponse>> StartCast(string devId, string mac, int width, int height, int frameRate, int brightness, CaptureQuality captureQuality, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {

                LogHelper.Info($"CastService---调用 StartCast");
                this.stopFromTV = false;


                this.startCastCTS = new TaskCompletionSource<StartCastResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (cancellationToken != default(CancellationToken)) cancellationToken.Register(() => { this.startCastCTS?.TrySetCanceled(); });

                StartCastRequest request = new StartCastRequest
                {
                    scale = 3,
                    hasPassword = 0,
                    mac = mac,
                    distanceY = 0,
                    width = width,
                    isHomeKey = false,
                    connect_type = (int)NetConnectType.WIFI,
                    video_fps = frameRate,
                    os = 2,
                    saving = 0,
                    cmd = 1,
                    dev_id = devId,
                    height = height,
                    brightness = 40,
                    video_size = 1920,
                    distanceX = 0
                };
                
                byte[] packet = this.MakeRequestPacket(request, CMD.BUSINESS);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }

                StartCastResponse res = await startCastCTS.Task.ConfigureAwait(false);
                this.startCastCTS = null;

                this.m_IsCasting = true;
                // 启动视频投屏
                return CastResult.BuildSuccess(res, CastResultCode.Common_Success); ;
            }
            catch (TaskCanceledException exp)
            {
                return CastResult.BuildFailure<StartCastResponse>("取消连接" + exp.Message, CastResultCode.Common_Cancel);
            }
            catch (Exception exp)
            {
                return CastResult.BuildFailure<StartCastResponse>("开始投屏超时" + exp.Message, CastResultCode.Common_Failure);
            }
        }
        /// <summary>
        /// 停止投屏
        /// </summary>
        public CastResult<StopCastResponse> StopCast(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                LogHelper.Info($"CastService---调用 StopCast");
                if (this.m_IsCasting == false)
                {
                    return CastResult.BuildSuccess(new StopCastResponse(), CastResultCode.Common_Success);
                }

                // 停止视频投屏

                StopCaptureScreen();

                StopCapturAudio();

                this.m_IsCasting = false;

                // The device already sent its stop (recorded as stopFromTV), so no request is sent
                // and the flag is consumed.
                if (this.stopFromTV == true)
                {
                    this.stopFromTV = false;
                    return CastResult.BuildSuccess(new StopCastResponse(), CastResultCode.Common_Success);
                }
                // This source is cleared again before returning, so a cmd 25 reply that arrives
                // later finds stopCastCTS null and is handled like a stop started by the device.
                this.stopCastCTS = new TaskCompletionSource<StopCastResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register(() =>
                    {
                        this.stopCastCTS?.TrySetCanceled();
                        this.stopCastCTS = null;
                    });
                }

                StopCastRequest request = new StopCastRequest
                {
                    cmd = 25,
                    state = 0
                };

                // Sends cmd 25 with type byte 17 and returns success without waiting for a reply.
                byte[] packet = this.MakeRequestPacket<StopCastRequest>(request, 17);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }
                this.stopCastCTS = null;
                this.m_IsCasting = false;
                return CastResult.BuildSuccess(new StopCastResponse(), CastResultCode.Common_Success);
            }
            catch (TaskCanceledException exp)
            {
                return CastResult.BuildFailure<StopCastResponse>("停止投屏超时" + exp.Message, CastResultCode.Common_CallTimeout);

            }
            catch (Exception exp)
            {
                return CastResult.BuildFailure<StopCastResponse>("停止投屏超时" + exp.Message, CastResultCode.Common_Failure);
            }
        }
        /// <summary>
        /// Fails when there is no live connection. When the device already initiated the
        /// disconnect, it returns success and consumes the flag. Otherwise it sends cmd 5 as a
        /// BUSINESS packet and then closes the TCP link through StopTcpClient.
        /// </summary>
        public async Task<CastResult<DisconnectResponse>> Disconnect(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                LogHelper.Info($"CastService---调用 Disconnect");
                if (this.tcpClient == null || this.tcpClient.IsConnected == false)
                {
                    return CastResult.BuildFailure<DisconnectResponse>("Tcp 连接为空", CastResultCode.Common_Failure);
                }

                if (this.disconnectFromTV == true)
                {
                    this.disconnectFromTV = false;
                    return CastResult.BuildSuccess(new DisconnectResponse(), CastResultCode.Common_Success);
                }
                this.disconnectCTS = new TaskCompletionSource<DisconnectResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register(() =>
                    {
                        this.disconnectCTS?.TrySetCanceled();
                        this.disconnectCTS = null;
                    });
                }

                DisconnectRequest request = new DisconnectRequest
                {
                    cmd = 5,
                    state = 0
                };

                // Set before sending so that a close caused by the device's reply, or by
                // StopTcpClient, is treated as a requested close in TcpClient_OnClose.
                this.haveCallStop = true;
                byte[] packet = this.MakeRequestPacket(request, CMD.BUSINESS);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }
                // Cleared right after sending, so the device's cmd 5 reply takes the branch in
                // GetResponseData that marks disconnectFromTV and stops the client.
                this.disconnectCTS = null;
                var stopTcpResult = await this.StopTcpClient().ConfigureAwait(false);


                return CastResult.BuildSuccess(new DisconnectResponse(), CastResultCode.Common_Success);
            }
            catch (TaskCanceledException exp)
            {
                return CastResult.BuildFailure<DisconnectResponse>("断开连接超时" + exp.Message, CastResultCode.Common_CallTimeout);

            }
            catch (Exception exp)
            {
                return CastResult.BuildFailure<DisconnectResponse>("断开连接超时" + exp.Message, CastResultCode.Common_Failure);
            }
        }

        /// <summary>
        /// 通过透传数据发送退出指令
        /// </summary>
        public async Task<CastResult<bool>> DisconnectByTransdata(BusinessModel<DeviceDisconnectRequestPayload> disconncetRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {

                var packet = this.MakeRequestPacket(disconncetRequest, CMD.TRANSFER);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }
                var stopTcpResult = await this.StopTcpClient().ConfigureAwait(false);

                return CastResult.BuildSuccess(true, CastResultCode.Common_Success);
            }
            catch (Exception exp)
            {
                LogHelper.Error($"透传数据断开连接发生异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return CastResult.BuildFailure<bool>(exp.Message, CastResultCode.Common_Failure);
            }
        }

        #region 与 大屏通讯 数据格式为， cmdType(1byte) + length(4byte) + data(length byte)


        /// <summary>
        /// 创建要发送的请求包
        /// </summary>
        private byte[] MakeRequestPacket<T>(T request, byte cmdType)
        {
            var requestJson = JsonHelper.JsonSerializerObject(request);
            //这个地方要用utf-8编码，特别是video的名称
            var requestJsonBytes = Encoding.UTF8.GetBytes(requestJson);

            return MakeRequestPacket(requestJsonBytes, cmdType);
        }
        /// <summary>
        /// 创建要发送的请求包
        /// </summary>
        private byte[] MakeRequestPacket(byte[] requestBytes, byte cmdType)
        {
            var cmdTypeBytes = cmdType;
            var lenNetOrderHost = IPAddress.HostToNetworkOrder(requestBytes.Length);
            var lenBytes = BitConverter.GetBytes(lenNetOrderHost);
            int finalLen = 1 + lenBytes.Length + requestBytes.Length;
            var packetBytes = new byte[finalLen];
            packetBytes[0] = cmdTypeBytes;
            Array.Copy(lenBytes, 0, packetBytes, 1, lenBytes.Length);
            Array.Copy(requestBytes, 0, packetBytes, lenBytes.Length + 1, requestBytes.Length);
            return packetBytes;
        }
        /// <summary>
        /// 获取响应结果
        /// </summary>
        private void GetResponseData(byte[] data)
        {
            var response = Encoding.UTF8.GetString(data);
            LogHelper.Info($"CastService---接收到响应  :" + response);
            Console.WriteLine(DateTime.Now.ToString("o") + " 接收到响应 :" + response);

            BaseBusinessModel modelCmd = JsonHelper.JsonDeserializeObject<BaseBusinessModel>(response);
            if (modelCmd.cmd == 0)
            {
                LogHelper.Info($"CastService---接收到响应,响应类型为 DeviceRegister:" + response);
                DeviceRegisterResponse result = JsonHelper.JsonDeserializeObject<DeviceRegisterResponse>(response);
                this.deviceRegisterTCS?.TrySetResult(result);
            }
            else if (modelCmd.cmd == 220)
            {
                LogHelper.Info($"CastService---接收到响应,响应类型为 ChannelConfirm:" + response);
                ChannelConfirmResponse result = JsonHelper.JsonDeserializeObject<ChannelConfirmResponse>(response);
                this.channelConfirmCTS?.TrySetResult(CastResult.BuildSuccess(result, CastResultCode.Common_Success));
            }
            else if (modelCmd.cmd == 26)
            {
                LogHelper.Info($"CastService---接收到响应,响应类型为 BusinessPort:" + response);
                BusinessPortResponse result = JsonHelper.JsonDeserializeObject<BusinessPortResponse>(response);
                this.businessPortCTS?.TrySetResult(result);
            }
            else if (modelCmd.cmd == 203)
            {
                LogHelper.Info($"CastService---接收到响应,响应类型为 PrepareCast:" + response);
                PrepareCastResponse result = JsonHelper.JsonDeserializeObject<PrepareCastResponse>(response);
                this.prepareCaseCTS?.TrySetResult(result);
                // The heartbeat loop is started only once heartbeats are flowing, because it exits
                // at once while isSendingHearBeat is false.
                if (this.isSendingHearBeat)
                    this.CheckHeartBeat();
            }

            else if (modelCmd.cmd == 1)
            {
                LogHelper.Info($"CastService---接收到响应,响应类型为 StartCast:" + response);
                StartCastResponse result = JsonHelper.JsonDeserializeObject<StartCastResponse>(response);
                this.startCastCTS?.TrySetResult(result);

            }
            else if (modelCmd.cmd == 25)
            {

                // Resets the heartbeat counter so the next heartbeat carries "-1".
                this.hbCount = -1;
                LogHelper.Info($"CastService---接收到响应,响应类型为 StopCast:" + response);
                // No StopCast is waiting, so the device stopped the cast: the flag lets the next
                // StopCast skip its request, and the caller gets the raw reply through
                // CastCallback.
                if (this.stopCastCTS == null)
                {
                    this.stopFromTV = true;
                    this.CastCallback?.Invoke(JsonHelper.JsonDeserializeObject<CastBaseResponse>(response));
                }
                else
                {
                    StopCastResponse result = JsonHelper.JsonDeserializeObject<StopCastResponse>(response);
                    this.stopCastCTS?.TrySetResult(result);
                }
            }
            else if (modelCmd.cmd == 5)
            {
                this.hbCount = -1;
                //由设备发出退出指令
                LogHelper.Info($"CastService---接收到响应,响应类型为 Disconnect:" + response);
                // Nothing is waiting on a disconnect, so the device initiated it. Both flags are
                // set before Stop so that TcpClient_OnClose completes any stop wait and reports
                // cmd 1.
                if (this.disconnectCTS == null)
                {
                    this.disconnectFromTV = true;
                    this.haveCallStop = true;
                    tcpClient.Stop();

                }
                else
                {
                    DisconnectResponse result = JsonHelper.JsonDeserializeObject<DisconnectResponse>(response);
                    this.disconnectCTS?.TrySetResult(result);
                }
            }

        }
        #endregion

        /// <summary>
        /// 发送视频数据到TCP
        /// </summary>
        public void SendVideoData(byte[] data, ulong timeStamp)
        {
            // Framing, including the timestamp, is done by CaptureScreenSDKService; the packet is
            // silently dropped while disconnected.
            var packet = CaptureScreenSDKService.Instance.MakeMediaRequestPacket(data, timeStamp);
            if (this.tcpClient.IsConnected)
            {
                this.tcpClient.Send(packet, packet.Length);
            }
        }
        /// <summary>
        /// 发送音频数据到TCP
        /// </summary>
        public void SendAudioData(byte[] data)
        {
            // Audio bytes are framed with the standard header and the AUDIO type, and are silently
            // dropped while disconnected.
            var packet = MakeRequestPacket(data, CMD.AUDIO);
            if (this.tcpClient.IsConnected)
            {
                this.tcpClient.Send(packet, packet.Length);
            }
        }

        /// <summary>
        /// 获取投屏设备信息
        /// </summary>
        public async Task<GetProjectionInfoResponse> GetProjectionDevice(string code)
        {

            var request = new GetProjectionInfoRequest()
            {
                companyId = "galrora",
                osType = "Windows",
                osVersion = AppService.Instance.OsVersion, // Windows 版本号
                appId = AppService.Instance.EvritraAppId,
                appVersionCode = AppService.Instance.GetVersionCode(),// INT 类型版本号
                appVersionName = AppService.Instance.AppVersionName,
                deviceModel = ComputerHelper.GetSystemProductName(),
                deviceManufactor = ComputerHelper.GetSystemManufacturer(),
                deviceId = ComputerHelper.getDeviceSN(),
                customOS = "Windows",
                customOSVersion = "123123",
                data = new CodeData()
                {
                    projectionCode = code,
                }
            };


            // Only the projection code goes to WebApiHelper.GetProjectionInfo, and its response is
            // returned unchanged.
            return await WebApiHelper.Instance.GetProjectionInfo(new CodeData() { projectionCode = code });
        }


        #region 采集

        /// <summary>
        /// 开始采集视频流
        /// </summary>
        public void StartCaptureScreen(CaptureQuality captureQuality,int width=1920,int height=1080)
        {
            try
            {
                // Registers OnCaptureScreenCallback with the capture service at the given quality.
                // m_VideoCapturing is set only if this call did not throw; exceptions are logged
                // and swallowed.
                CaptureScreenSDKService.Instance.StartCaptureScreen(OnCaptureScreenCallback, captureQuality);
                this.m_VideoCapturing = true;

            }
            catch (Exception exp)
            {
                LogHelper.Error("StartCaptureScreen 发生异常" + exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// 开始投屏
        /// </summary>
        public void SetCast()
        {
            // Marks the session as casting without the StartCast exchange, so capture callbacks
            // begin forwarding media immediately.
            this.m_IsCasting = true;
        }
        /// <summary>
        /// 停止采集视频流
        /// </summary>
        public void StopCaptureScreen()
        {
            // Guarded by the flag, so repeated calls, or calls when capture never started, do
            // nothing.
            if (this.m_VideoCapturing)
            {
                var ret = CaptureScreenSDKService.Instance.StopCaptureScrren();
                LogHelper.Info("CaptureScreenSDKService.Close");
                this.m_VideoCapturing = false;

            }
        }
        /// <summary>
        /// 开始采集音频
        /// </summary>
        public void StartCaptureAudio()
        {
            try
            {
                var captureAudioInfo = new AudioCaptureInfo();
                captureAudioInfo.captype = 1;
                var mira_Start_AudioJson = JsonHelper.JsonSerializerObject(captureAudioInfo);

                // The audio service is initialized before capture starts with
                // OnCaptureAudioCallback, and the flag is set only when both calls return without
                // throwing.
                CaptureAudioSDKService.Instance.InitCapturAudio();
                CaptureAudioSDKService.Instance.StartCaptureudio(this.OnCaptureAudioCallback);
                this.m_AudioCapturing = true;
            }
            catch (Exception exp)
            {
                LogHelper.Error("StartCaptureAudio Error.Message:" + exp.Message + ",StackTrace:" + exp.StackTrace);
            }

        }
        /// <summary>
        /// 结束采集音频
        /// </summary>
        public void StopCapturAudio()
        {
            try
            {
                // Guarded like StopCaptureScreen; the return value from the service is only
                // logged.
                if (this.m_AudioCapturing)
                {
                    var ret = CaptureAudioSDKService.Instance.StopCaptureAudio();
                    LogHelper.Info($"CaptureAudioSDKService.Stop,return:{ret}");
                    this.m_AudioCapturing = false;
                }

            }
            catch (Exception exp)
            {
                LogHelper.Error("StopCapturAudio Error.Message:" + exp.Message + ",StackTrace:" + exp.StackTrace);
            }
        }
        /// <summary>
        /// 处理视频流采集到的数据
        /// </summary>
        private void OnCaptureScreenCallback(byte[] data, int len, ulong timesstamp)
        {
            // Captured frames are forwarded only while casting, so frames captured before
            // StartCast or SetCast, or after StopCast, are discarded.
            if (this.m_IsCasting)
            {
                this.SendVideoData(data, timesstamp);
            }
        }
        /// <summary>
        /// 处理音频流采集数据
        /// </summary>
        private void OnCaptureAudioCallback(byte[] data, int len)
        {
            // Same gate as for video: audio is sent only while m_IsCasting is true.
            if (this.m_IsCasting)
            {
                this.SendAudioData(data);
            }

        }
        #endregion

        /// <summary>
        /// 设置投屏回调接口
        /// </summary>
        public void SetCastCallback(Action<CastBaseResponse> action)
        {
            // The callback receives cmd 1 when the link closes after a device disconnect or a
            // failed reconnection, and the raw reply when the device stops the cast.
            this.CastCallback = action;
        }
        /// <summary>
        /// 设置投屏过程中错误提示
        /// </summary>
        public void SetTcpConnectErrorCallback(Action<int> action)
        {
            // During reconnection the callback receives the remaining countdown value, from 30
            // down to 1.
            this.TcpConnectErrorAction = action;
        }

        /// <summary>
        /// 设置透传消息回调
        /// </summary>
        public void SetTransdataCallback(Action<string> callback)
        {
            // Receives the raw JSON of transfer packets except DeviceStateCheck and SmartControl
            // replies.
            this.TransDataCallback = callback;
        }
        /// <summary>
        /// 设置触控数据回调
        /// </summary>
        public void SetTouchdataCallback(Action<byte[]> callback)
        {
            // Invoked on the thread pool with the body of each TOUCH packet.
            this.TouchDataCallback = callback;
        }
        /// <summary>
        /// 设置重连成功回调
        /// </summary>
        public void SetTcpConnectSuccessCallback(Action action)
        {
            // Invoked after a reconnection has both connected and registered again.
            this.TcpConnectSuccessAction = action;
        }
        #region 透传数据处理
        /// <summary>
        /// 获取响应结果
        /// </summary>
        private void GetTransferData(byte[] data)
        {
            var response = Encoding.UTF8.GetString(data);
            LogHelper.Info($"CastService---接收到响应  :" + response);
            AppService.Instance.TraceWriteline(DateTime.Now.ToString("o") + " 接收到响应 :" + response);
            Console.WriteLine(DateTime.Now.ToString("o") + " 接收到响应 :" + response);

            var modelCmd = JsonHelper.JsonDeserializeObject<BusinessModel>(response);
            if (modelCmd.bizType == BizType.DeviceStateCheck)
            {
                LogHelper.Info($"CastService GetTransData---接收到响应，响应类型为 bizType：{modelCmd.bizType}");
                var result = JsonHelper.JsonDeserializeObject<BusinessModel<DeviceStateCheckResponsePayload>>(response);
                this.deviceStateCheckCTS?.TrySetResult(result);

                if (this.isSendingHearBeat)
                    this.CheckHeartBeat();

            }
            else if (modelCmd.bizType == BizType.SmartControl)
            {//智控触控
                LogHelper.Info($"CastService GetTransData---接收到响应，响应类型为 bizType：{modelCmd.bizType}");

                if (modelCmd.msgType == MsgType.MessageRequest)
                {
                    var traceModel = JsonHelper.JsonDeserializeObject<BusinessModel<SmartControlResponsePayload>>(response);
                }
                else
                {
                    var traceModel = JsonHelper.JsonDeserializeObject<BusinessModel<SmartControlResponsePayload>>(response);
                }

            }
            else if (modelCmd.bizType == BizType.DeviceDisconnect)
            {
                LogHelper.Info($"CastService GetTransData---接收响应，响应内容为 Biz:{modelCmd.bizType}");
                this.TransDataCallback?.Invoke(response);
            }
            else if (modelCmd.bizType == BizType.MirrorCast)
            {
                LogHelper.Info($"CastService GetTransData---接收响应，响应内容为 Biz:{modelCmd.bizType}");
                this.TransDataCallback?.Invoke(response);
            }
            else
            {
                this.TransDataCallback?.Invoke(response);
            }
        }
        #endregion

        #region 智控相关

        /// <summary>
        /// 检查设备状态
        /// </summary>
        public async Task<CastResult<BusinessModel<DeviceStateCheckResponsePayload>>> DeviceStateCheck(int fileTransPort, int fileControlPort, string ip, string deviceId, CancellationToken cancellationToken = default(CancellationToken))
        {


            try
            {
                var payload = new DeviceStateCheckRequestPayload()
                {
                    bizPorts = new List<int>() { fileTransPort, fileControlPort },
                    devIp = ip,
                };
                var taskId = Utility.GuidTo16String();
                var request = TransDataService.CreateBusinessRequest<DeviceStateCheckRequestPayload>(BizType.DeviceStateCheck, deviceId, taskId);
                request.payload = payload;
                this.deviceStateCheckCTS = new TaskCompletionSource<BusinessModel<DeviceStateCheckResponsePayload>>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (cancellationToken != default(CancellationToken))
                {
                    cancellationToken.Register(() =>
                    {
                        // The field is cleared after cancelling so that a late reply finds no
                        // pending source.
                        if (this.deviceStateCheckCTS != null)
                        {
                            this.deviceStateCheckCTS.TrySetCanceled();
                            this.deviceStateCheckCTS = null;
                        }
                    });
                }

                byte[] packet = this.MakeRequestPacket<BusinessModel<DeviceStateCheckRequestPayload>>(request, 18);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }

                BusinessModel<DeviceStateCheckResponsePayload> res = await this.deviceStateCheckCTS.Task.ConfigureAwait(false);
                this.deviceStateCheckCTS = null;
                return CastResult.BuildSuccess(res, CastResultCode.Common_Success);
            }
            catch (Exception exp)
            {
                LogHelper.Error($"DeviceStateCheck 检查设备状态发生异常" + exp.Message + exp.StackTrace);

                return CastResult.BuildFailure<BusinessModel<DeviceStateCheckResponsePayload>>("检查设备状态发生异常" + exp.Message, CastResultCode.Common_Failure);
            }
        }
        /// <summary>
        /// 通知大屏进行启动或关闭文件传输Socket
        /// </summary>
        public void SendTransdataRequest<T>(BusinessModel<T> request)
        {
            // Fire-and-forget: the request is framed with type byte 18 and no reply is awaited.
            // Failures are only logged.
            try
            {
                byte[] packet = this.MakeRequestPacket<BusinessModel<T>>(request, 18);

                if (tcpClient.IsConnected)
                {
                    tcpClient.Send(packet, packet.Length);
                }

            }
            catch (Exception ex)
            {
                LogHelper.Info($"大屏发送透传数据发生异常，Message:{ex.Message},Stacktrace:{ex.StackTrace}");
            }
        }
        #endregion
        /// <summary>
        /// Unhooks all four handlers before disposing, so no socket event reaches this instance
        /// afterwards. It clears only CastCallback and TcpConnectErrorAction. tcpClient is null
        /// afterwards, so later calls that use it throw.
        /// </summary>
        public void Dispose()
        {
            this.CastCallback = null;
            this.TcpConnectErrorAction = null;
            this.tcpClient.OnPrepareConnect -= TcpClient_OnPrepareConnect;
            this.tcpClient.OnConnect -= TcpClient_OnConnect;
            this.tcpClient.OnReceive -= TcpClient_OnReceive;
            this.tcpClient.OnClose -= TcpClient_OnClose;
            this.tcpClient.Dispose();
            this.tcpClient = null;
        }
    }
}
