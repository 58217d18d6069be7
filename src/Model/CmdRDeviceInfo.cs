/*
 * Holds one remote device's state for data binding and drives its connection lifecycle. Writes to
 * paireStatue run TimerStatu, which can start a background Countdown that polls the state once per
 * second and, if it has not moved on, writes a timeout state back, chaining into TimerStatu again.
 * For TV and WindowsPC devices, Connect creates a CastService, wires the caller's handlers through
 * relay methods and runs ConnectToTV. ConnectToTV's protocol choice is kept in useTransData:
 * pass-through when the TV reports a version above 39, otherwise the older handshake. StartCast,
 * StopCast and Disconnect branch on that choice and use the service Connect created.
 * DeviceCastMsgInfo is a JSON message record, and DiscoveredDevice wraps a Windows enumeration
 * result for display.
 */
using Newtonsoft.Json;
using ValvaTo.DllAPI.Capture;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Helper.Utils;
using ValvaTo.Model.Capture;
using ValvaTo.Model.Cast;
using ValvaTo.Model.Cast.Request;
using ValvaTo.Model.Cast.Request.CastControl;
using ValvaTo.Model.Cast.Response;
using ValvaTo.Model.Cast.Response.Error;
using ValvaTo.Model.TransData;
using ValvaTo.Models;
using ValvaTo.Services;
using ValvaTo.ViewModel;
using OpenSource.UPnP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Windows.Devices.Enumeration;

namespace ValvaTo.Model
{
    using ErrorCode = Cast.Response.Error.ErrorCode;

    /// <summary>
    /// 设备信息类
    /// </summary>
    public class CmdRDeviceInfo : CmdBase, IDisposable
    {
        /// <summary>
        /// Backing fields for the notifying properties below; _paireStatue holds an MSG_ID value as
        /// an int and is written only through paireStatue, so every change runs TimerStatu.
        /// </summary>
        private DeviceType _devicetype;
        private int _paire = 0;
        private int _paireStatue = 0;
        private string _name = null;
        // 设备 MAC 地址

        public string mac { get; set; }
        /// <summary>
        /// 设备小号MAC地址
        /// </summary>
        public string minortomac { get; set; }
        /// <summary>
        /// 获取或设置连接IP
        /// </summary>
        public string connectip { get; set; }
        /// <summary>
        /// 通讯端口
        /// </summary>
        public string commport { get; set; }
        /// <summary>
        /// 数据端口
        /// </summary>
        public string dataport { get; set; }
        /// <summary>
        /// 加密的key
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 大屏是否存在操作请求
        /// </summary>
        public bool pcAction { get; set; }

        public string keyindex { get; set; }
        public int state { get; set; }

        /// <summary>
        /// "dev_type" is the JSON name Newtonsoft uses for this property; each set raises a change
        /// notification even when the value is unchanged.
        /// </summary>
        [JsonProperty("dev_type")]
        public DeviceType devicetype
        {
            get
            {
                return this._devicetype;
            }
            set
            {
                this._devicetype = value;
                base.RaisePropertyChanged("devicetype");
            }
        }
        /// <summary>
        /// Collapses devicetype into three groups: IOS and iPad give iOS, Android and AndroidPad
        /// give Android, and every other value, including Mac, TV and WindowsPC, gives PC.
        /// </summary>
        public LUDPActionDeviceType LUDPActionDeviceType
        {
            get
            {
                if (this.devicetype == DeviceType.IOS || this.devicetype == DeviceType.iPad)
                {
                    return LUDPActionDeviceType.iOS;
                }
                else if (this.devicetype == DeviceType.Android || this.devicetype == DeviceType.AndroidPad)
                {
                    return LUDPActionDeviceType.Android;
                }
                else if (this.devicetype == DeviceType.Mac || this.devicetype == DeviceType.TV || this.devicetype == DeviceType.WindowsPC)
                {
                    // 剩余其他的都暂时认为是PC
                    return LUDPActionDeviceType.PC;
                }
                else
                {
                    return LUDPActionDeviceType.PC;
                }
            }
        }
        /// <summary>
        /// Direction follows pcAction: true means this side is the Sender, false the Reciever.
        /// </summary>
        public LUDPActionConnectDirectionType LUDPActionConnectDirectionType
        {
            get
            {
                return this.pcAction ? LUDPActionConnectDirectionType.Sender : LUDPActionConnectDirectionType.Reciever;
            }
        }
        public int paire
        {
            get
            {
                return this._paire;
            }
            set
            {
                this._paire = value;
                base.RaisePropertyChanged("paire");
            }
        }

        /// <summary>
        /// Not serialized. Setting it logs the value and runs TimerStatu synchronously on the
        /// caller's thread, which may start a countdown; an expiring Countdown also writes here
        /// from its worker thread, so the notification can be raised off the UI thread.
        /// </summary>
        [JsonIgnore]
        public int paireStatue
        {
            get
            {
                return this._paireStatue;
            }
            set
            {
                this._paireStatue = value;
                base.RaisePropertyChanged("paireStatue");
                LogHelper.Info("设置连接状态" + _paireStatue);
                TimerStatu();
            }
        }
        /// <summary>
        /// Serialized as "dev_name"; unlike devicetype, the notification is raised only when the
        /// value actually changes.
        /// </summary>
        [JsonProperty("dev_name")]
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (this._name != value)
                {
                    this._name = value;
                    base.RaisePropertyChanged("name");
                }
            }
        }

        /// <summary>
        /// 连接开始时间
        /// </summary>
        public DateTime starttime { get; set; }
        /// <summary>
        /// 状态显示提示
        /// </summary>
        private string msg = null;
        /// <summary>
        /// Status text for the user; Countdown sets it to its first message when a countdown
        /// begins, and the Disconnect_Ok state clears it to null.
        /// </summary>
        public string Msg
        {
            get
            {
                return msg;
            }
            set
            {
                this.msg = value;
                RaisePropertyChanged("Msg");
            }
        }

        public DateTime endtime { get; set; }
        /// <summary>
        /// 是不是最后一次连接
        /// </summary>
        private bool isLastConnectedDevice = false;
        public bool IsLastConnectedDevice
        {
            get { return isLastConnectedDevice; }
            set
            {
                this.isLastConnectedDevice = value;
                this.RaisePropertyChanged("IsLastConnectedDevice");
            }
        }

        private bool isConnecting = false;
        /// <summary>
        /// Cleared by TimerStatu when the state becomes Disconnect_Ok or Device_Cost_TimeOut.
        /// </summary>
        public bool IsConnecting
        {
            get { return isConnecting; }
            set
            {
                this.isConnecting = value;
                this.RaisePropertyChanged("IsConnecting");
            }
        }
        public bool IsCanCancel = false;
        private Visibility progressBarVisibility = Visibility.Collapsed;

        private bool m_IsCasting;
        [JsonIgnore]
        public bool IsCasting
        {
            get
            {
                return m_IsCasting;
            }
            set
            {
                m_IsCasting = value;
                RaisePropertyChanged("IsCasting");
            }
        }

        #region 新增字段
        public int islocalnet { get; set; }

        private TaskModel _taskmodel = null;

        public TaskModel taskmodel
        {
            get
            {
                return this._taskmodel;

            }
            set
            {
                this._taskmodel = value;
                base.RaisePropertyChanged("taskmodel");
            }
        }
        /// <summary>
        /// Raises the change notification only when the visibility actually changes.
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return progressBarVisibility;
            }
            set
            {
                if (value != this.progressBarVisibility)
                {
                    this.progressBarVisibility = value;
                    this.RaisePropertyChanged("ProgressBarVisibility");
                }
            }
        }

        bool buttonIsEnabled = true;
        /// <summary>
        /// Set back to true by TimerStatu when the state becomes Device_Port.
        /// </summary>
        public bool ButtonIsEnabled
        {
            get { return buttonIsEnabled; }
            set
            {
                buttonIsEnabled = value;
                RaisePropertyChanged("ButtonIsEnabled");
            }
        }
        #endregion
        /// <summary>
        /// 连接超时事件
        /// </summary>
        public event EventHandler<object> EventDisconnecTimeOut;
        /// <summary>
        /// Reacts to a new paireStatue value. Most states need no action here. Device_Socket_Begin
        /// starts a 60-second wait that turns into Device_Cost_TimeOut if the state has not moved
        /// on, and Device_Cost_TimeOut clears the connecting flags and raises
        /// EventDisconnecTimeOut. Disconnect_Ok clears the connecting flag and message, and
        /// Device_Port re-enables the button.
        /// </summary>
        private void TimerStatu()
        {
            switch ((MSG_ID)paireStatue)
            {
                case MSG_ID.None:
                    break;
                case MSG_ID.Device_Pair_Cancel:
                    break;
                case MSG_ID.Device_Connect:
                    break;
                case MSG_ID.Device_Pair_OK:
                    break;
                case MSG_ID.Server_Airplay_Size:
                    break;
                case MSG_ID.Android_Video_Size:
                    break;
                case MSG_ID.Server_Airplay_diconnect:
                    break;
                case MSG_ID.Disconnect_Ok://设备端收到退出请求后发送此消息，停止退出倒计时
                    this.IsConnecting = false;
                    this.Msg = null;
                    break;
                case MSG_ID.Device_Pair://配对状态
                    break;
                case MSG_ID.Device_Refuse:
                    break;
                case MSG_ID.Device_Pair_OK_PCStart:
                    break;
                case MSG_ID.Device_Cost_Cancel:
                    break;
                case MSG_ID.Device_Pair_Error:
                    break;
                case MSG_ID.Socket_Disconnect:
                    break;
                case MSG_ID.Device_Exit:
                    break;
                case MSG_ID.Device_Mirror_Start:
                    break;
                case MSG_ID.Device_Socket_Begin:
                    // Example: a state set to Device_Socket_Begin and left there through 60
                    // one-second checks becomes Device_Cost_TimeOut, re-entering this switch; any
                    // other state written in between ends the countdown with no change.
                    Countdown("正在连接...", 60, MSG_ID.Device_Socket_Begin, "连接失败，请重试", MSG_ID.Device_Cost_TimeOut);
                    break;
                case MSG_ID.Device_Port:
                    this.ButtonIsEnabled = true;
                    break;
                case MSG_ID.Device_Hid_SUCCESSED:
                    break;
                case MSG_ID.Device_Cost_TimeOut:
                    LogHelper.Info($"设备连接状态变更 Device_Cost_TimeOut，触发设备连接超时事件");
                    this.IsConnecting = false;
                    this.IsLastConnectedDevice = false;
                    // The failure countdown starts only when a handler is attached. With one, Msg
                    // shows the failure text for five seconds and the state then falls back to
                    // None, because that Countdown call uses the default newMsgid.
                    if (this.EventDisconnecTimeOut != null)
                    {
                        this.EventDisconnecTimeOut?.Invoke(this, new EventArgs());
                        //5秒后恢复连接状态
                        Countdown("连接失败，请重试", 5, MSG_ID.Device_Cost_TimeOut, "正在连接...");
                    }
                    break;
                case MSG_ID.Wifi_CONNECT:
                    LogHelper.Info("设备连接成功");
                    break;

            }
        }

        /// <summary>
        /// Runs a polling countdown on a thread-pool task and returns at once. It sets Msg to msg1,
        /// then once per second checks that paireStatue still equals msgid; any change ends the
        /// task with no further effect. If all senond checks pass, paireStatue is set to newMsgid,
        /// which runs TimerStatu again from the worker thread. TV devices return before any of
        /// this, so their state never times out here.
        /// </summary>
        private void Countdown(string msg1, int senond, MSG_ID msgid, string msg2, MSG_ID newMsgid = MSG_ID.None)
        {
            if (this.devicetype == DeviceType.TV)
            {
                return;
            }
            Task.Run(() =>
            {
                this.Msg = msg1;
                while (senond > 0)
                {
                    // While the state equals 1003, the remaining seconds are copied into
                    // TimeoutCount, whose getter never reports less than 30.
                    if (paireStatue == 1003)
                    {
                        TimeoutCount = senond;
                    }
                    // Logs on multiples of ten, so a 60-second run logs at 60, 50, 40, 30, 20 and
                    // 10.
                    if (senond % 10 == 0)
                    {
                        Trace.WriteLine(msg + $"--------------------------------配对or连接or投屏-倒计时-----senond:{senond}--paireStatue:{paireStatue}");
                        LogHelper.Info(msg + $"--------------------------------配对or连接or投屏-倒计时---TaskId:{Task.CurrentId}--senond:{senond}--paireStatue:{paireStatue}");
                    }
                    // The state is re-read on every pass, so the countdown notices a state change
                    // at most about one second late.
                    if (paireStatue == (int)msgid)
                    {
                        System.Threading.Thread.Sleep(1000);
                        senond--;
                    }
                    else
                    {
                        LogHelper.Info("配对or连接or投屏-倒计时状态更新：" + paireStatue);
                        AppService.Instance.TraceWriteline("退出状态更新");
                        return;
                    }
                }
                // 触发连接失败事件
                AppService.Instance.TraceWriteline($"触发事件:msg1:{msg1},pairedState:{paireStatue},newParedState:{newMsgid}");
                LogHelper.Info($"触发事件:msg1:{msg1},pairedState:{paireStatue},newParedState:{newMsgid}");
                // Writing through the property rather than the field is what chains into
                // TimerStatu; for example, an expired Device_Socket_Begin wait sets
                // Device_Cost_TimeOut, which starts the five-second countdown back to None when a
                // handler is attached.
                paireStatue = (int)newMsgid;

            }
            );
        }


        [JsonIgnore]
        public bool IsShareAction { get; set; }
        /// <summary>
        /// 是否为P2P连接，显示图标区分
        /// </summary>
        [JsonIgnore]
        public bool IsP2PConnect { get; set; }

        private int m_TimeoutCount = 30;
        /// <summary>
        /// The getter floors the value at 30: a stored 12 reads as 30 and a stored 45 reads as 45.
        /// Countdown stores remaining seconds here, so late in a countdown callers still see 30.
        /// </summary>
        public int TimeoutCount
        {
            get
            {
                if (m_TimeoutCount < 30)
                {
                    return 30;
                }
                else
                {
                    return m_TimeoutCount;
                }
            }
            set
            {
                this.m_TimeoutCount = value;
            }
        }
        public string ConnectErrorMsg { get; set; } = "连接超时";
        [JsonIgnore]
        public UPnPDevice UPnPDevice { get; set; }
        /// <summary>
        /// ConnectToTV dials connectip on this port through CastService.Connect, so it has to be
        /// set before connecting.
        /// </summary>
        [JsonIgnore]
        public ushort TVPort { get; set; }
        [JsonIgnore]
        public int SocketId { get; set; }
        [JsonIgnore]
        public bool StartedHidConnect { get; set; } = false;
        /// <summary>
        /// Strips colons from devMac, so "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF", and serializes
        /// it with the numeric devicetype into one JSON object; a null devMac throws on Replace.
        /// </summary>
        public string GetHidControlJson(string devMac)
        {
            devMac = devMac.Replace(":", "");
            var hidjson = JsonHelper.JsonSerializerObject(new
            {
                mac = devMac,
                devicetype = (int)this.devicetype
            });
            return hidjson;
        }

        private bool m_IsStartCasting = false;
        /// <summary>
        /// Unlike IsCasting, setting this raises no change notification, so bound views do not
        /// refresh from it.
        /// </summary>
        [JsonIgnore]
        public bool IsStartCasting
        {
            get
            {
                return m_IsStartCasting;
            }
            set
            {
                m_IsStartCasting = value;
            }
        }

        #region 大屏投屏相关

        /// <summary>
        /// Cast session for TV and WindowsPC devices. Connect creates it fresh, DisconnectForTV
        /// disposes it and sets it to null, and every cast operation below uses it, so those calls
        /// must follow a successful Connect.
        /// </summary>
        [JsonIgnore]
        private CastService m_CastService;

        /// <summary>
        /// Caller handlers stored by Connect; the service is given the private relay methods below,
        /// which read these fields at call time, so reassigning a field redirects later events.
        /// </summary>
        [JsonIgnore]
        public Action<CastBaseResponse> CastCallBack;
        [JsonIgnore]
        public Action<int> TcpConnectErrorCallBack;
        [JsonIgnore]

        public Action<string> TransdataCallBack;

        /// <summary>
        /// Disposes any previous CastService, creates a new one, stores the caller's handlers and
        /// registers the relay callbacks. For TV or WindowsPC devices it then runs ConnectToTV;
        /// other device types get a failure with an empty message and no network traffic.
        /// </summary>
        public async Task<CastResult<bool>> Connect(string deviceId, System.Threading.CancellationToken cancellationToken, Action<CastBaseResponse> castCB, Action<int> tcpErrorCB, Action<string> transdataCB, Action<byte[]> touchDataCB)
        {
            if (m_CastService != null)
            {
                m_CastService.Dispose();
            }
            m_CastService = new CastService();
            this.CastCallBack = castCB;
            this.TcpConnectErrorCallBack = tcpErrorCB;
            this.TransdataCallBack = transdataCB;
            this.TouchDataCallback = touchDataCB;
            m_CastService.SetCastCallback(CastCallback);
            m_CastService.SetTcpConnectErrorCallback(TcpConnectErrorCallback);
            m_CastService.SetTransdataCallback(TransdataCallback);
            // Unlike the other three, the touch handler is handed to the service directly rather
            // than through a relay, so the service keeps the delegate passed in here.
            m_CastService.SetTouchdataCallback(TouchDataCallback);
            this.CastCallBack = castCB;
            this.TcpConnectErrorCallBack = tcpErrorCB;
            if (this.ConnectByCastService())
            {
                return await this.ConnectToTV(deviceId, cancellationToken);
            }
            return CastResult.BuildFailure<bool>("");
        }

        /// <summary>
        /// 连接大屏
        /// </summary>
        /// <param name="cts"></param>
        /// <returns></returns>
        public async Task<CastResult<bool>> ConnectToTV(string deviceId, System.Threading.CancellationToken cts)
        {
            // Connects TCP to connectip on TVPort, registers this PC, then picks a protocol from
            // the version the TV reports: above 39 uses the pass-through state check, otherwise
            // the older three-step handshake. Cancellation is checked between steps, and once the
            // TCP link is up a cancel stops the TCP client before returning. Any exception,
            // including one from the chosen path, becomes a failure carrying its message.
            try
            {
                // Kept for StartCast, StopCast and the pass-through callbacks, which address the
                // TV by this id.
                this.deviceId = deviceId;
                if (cts.IsCancellationRequested)
                {
                    return CastResult.BuildFailure<bool>("连接取消");
                }

                var connectResult = await m_CastService.Connect(connectip, this.TVPort, cts);
                if (connectResult.Success)
                {
                    // The local file-transfer ports and this PC's IP are read once and passed to
                    // whichever path is chosen.
                    var fileTransPort = FileTransferViewModel.Instance.DataPort;
                    var fileTransControlPort = FileTransferViewModel.Instance.ControlPort;
                    var pcIPAddress = ComputerHelper.GetIPAddress();

                    if (cts.IsCancellationRequested)
                    {
                        await m_CastService.StopTcpClient();
                        return CastResult.BuildFailure<bool>("连接取消", ErrorCode.ClientConnectCancel);
                    }
                    var deviceRegisterResult = await m_CastService.DeviceRegister(deviceId, this.devName
                        , 0
                        , AppService.Instance.GetAppVersion().Split(".")[3], cts);
                    if (deviceRegisterResult.Success)
                    {
                        LogHelper.Info($"智投设备注册，IP:{this.connectip},port:{this.TVPort},成功");
                    }
                    else
                    {
                        LogHelper.Info($"智投设备注册，IP:{this.connectip},port:{this.TVPort},失败，失败原因:{deviceRegisterResult.Message}");
                        return CastResult.BuildFailure<bool>(deviceRegisterResult.Message, deviceRegisterResult.Code);
                    }

                    // UseTranDataInterface also stores its choice in useTransData, which later
                    // decides how StartCast, StopCast and Disconnect talk to the TV.
                    if (this.UseTranDataInterface(deviceRegisterResult.Result.version))
                    {
                        //智投
                        var deviceCheckResult = await this.ConnectToTVByTransData(fileTransPort, fileTransControlPort, pcIPAddress, deviceId, cts);
                        // A failed state check fails the connect, since the TV's ports are not
                        // known without it.
                        if (!deviceCheckResult.Success)
                        {
                            return CastResult.BuildFailure<bool>(deviceCheckResult.Message, deviceCheckResult.Code);
                        }
                    }
                    else
                    {
                        //明投
                        return await this.ConnectToTVOld(fileTransPort, fileTransControlPort, pcIPAddress, deviceId, cts);
                    }
                    // Reached only on the pass-through path, after the state check has set
                    // dataport and commport.
                    return CastResult.BuildSuccess<bool>(true);
                }
                // A TCP connect failure passes the service's message and code straight through.
                return CastResult.BuildFailure<bool>(connectResult.Message, connectResult.Code);
            }
            catch (Exception exp)
            {
                return CastResult.BuildFailure<bool>(exp.Message);
            }
        }


        /// <summary>
        /// 大屏连接旧版本
        /// </summary>
        /// <returns></returns>
        public async Task<CastResult<bool>> ConnectToTVOld(int fileTransPort, int controlPort, string pcIP, string deviceId, System.Threading.CancellationToken cts)
        {
            // Older handshake: confirm the channel, exchange business ports, then prepare the
            // cast, with a cancellation check before each step that stops the TCP client. The
            // first failing step ends the sequence, and only a channel-confirm failure keeps the
            // service's error code.
            if (cts.IsCancellationRequested)
            {
                await m_CastService.StopTcpClient();
                return CastResult.BuildFailure<bool>("连接取消", ErrorCode.ClientConnectCancel);
            }
            var channelConfirmResponse = await m_CastService.ChannelConfirm(deviceId, devName, AppService.Instance.GetAppVersion().Split(".")[3], deviceId, ConnectMethod.List, cts);
            if (channelConfirmResponse.Success)
            {
                LogHelper.Info($"确认通道，IP:{this.connectip},port:{this.TVPort},成功");
            }
            else
            {
                LogHelper.Info($"确认通道，IP:{this.connectip},port:{this.TVPort},失败，失败原因:{channelConfirmResponse.Message}");
                return CastResult.BuildFailure<bool>(channelConfirmResponse.Message, channelConfirmResponse.Code);
            }

            if (cts.IsCancellationRequested)
            {
                await m_CastService.StopTcpClient();
                return CastResult.BuildFailure<bool>("连接取消", ErrorCode.ClientConnectCancel);
            }
            var businessPortResponse = await m_CastService.BusinessPort(deviceId, fileTransPort, controlPort, pcIP, cts);
            if (businessPortResponse.Success)
            {
                // In this reply port2 becomes the command port and port3 the data port; the
                // pass-through path maps its list the other way, index 0 to data and index 1 to
                // command.
                this.commport = businessPortResponse.Result.port2.ToString();
                this.dataport = businessPortResponse.Result.port3.ToString();
                LogHelper.Info($"通知业务端口，IP:{this.connectip},port:{this.TVPort},成功");
            }
            else
            {
                LogHelper.Info($"通知业务端口，IP:{this.connectip},port:{this.TVPort},失败，失败原因:{businessPortResponse.Message}");
                return CastResult.BuildFailure<bool>(businessPortResponse.Message);
            }

            if (cts.IsCancellationRequested)
            {
                await m_CastService.StopTcpClient();
                return CastResult.BuildFailure<bool>("连接取消", ErrorCode.ClientConnectCancel);
            }
            // deviceMac is this PC's first network MAC without dashes, set when the object is
            // created.
            var prepareCastResponse = await m_CastService.PrepareCast(deviceId, this.deviceMac, pcIP, fileTransPort, controlPort, cts);
            if (prepareCastResponse.Success)
            {
                LogHelper.Info($"准备投屏，IP:{this.connectip},port:{this.TVPort},成功");
            }
            else
            {
                LogHelper.Info($"准备投屏，IP:{this.connectip},port:{this.TVPort},失败，失败原因:{prepareCastResponse.Message}");
                return CastResult.BuildFailure<bool>(prepareCastResponse.Message);
            }
            return CastResult.BuildSuccess(true);
        }

        /// <summary>
        /// 大屏连接,使用透传消息
        /// </summary>
        /// <param name="fileTransPort"></param>
        /// <param name="fileTransCotrolPort"></param>
        /// <param name="pcIP"></param>
        /// <param name="deviceId"></param>
        /// <param name="cts"></param>
        /// <returns></returns>
        public async Task<CastResult<BusinessModel<DeviceStateCheckResponsePayload>>> ConnectToTVByTransData(int fileTransPort, int fileTransCotrolPort, string pcIP, string deviceId, System.Threading.CancellationToken cts)
        {
            // A single DeviceStateCheck request replaces the older handshake. On success, bizPorts
            // index 0 becomes dataport and index 1 commport, so the reply has to carry at least
            // two entries. Any exception, including an index past a short list, returns a failure
            // with its message.
            try
            {
                var result = await m_CastService.DeviceStateCheck(fileTransPort, fileTransCotrolPort, pcIP, deviceId, cts);
                if (result.Success)
                {
                    this.dataport = result.Result.payload.bizPorts[0].ToString();
                    this.commport = result.Result.payload.bizPorts[1].ToString();
                }
                return result;
            }
            catch (System.Exception exp)
            {
                return CastResult.BuildFailure<BusinessModel<DeviceStateCheckResponsePayload>>(exp.Message);
            }

        }
        /// <summary>
        /// 投屏发送音视频数据
        /// </summary>
        /// <param name="castBase"></param>
        private void CastCallback(CastBaseResponse castBase)
        {
            // Relay registered with the service in Connect; forwards to whatever CastCallBack
            // holds at that moment and does nothing when it is null.
            CastCallBack?.Invoke(castBase);
        }
        /// <summary>
        /// Tcp连接错误回调
        /// </summary>
        /// <param name="action"></param>
        private void TcpConnectErrorCallback(int action)
        {
            TcpConnectErrorCallBack?.Invoke(action);
        }
        /// <summary>
        /// 透传回调数据
        /// </summary>
        /// <param name="trans"></param>
        private void TransdataCallback(string trans)
        {
            // Each pass-through message is parsed once as a plain BusinessModel to read its type,
            // then again with the matching payload type. Only responses are acted on here: a
            // MirrorCast start begins screen and audio capture, and an enable-control request is
            // answered with an allow-control reply. Every message, acted on or not, is then passed
            // to TransdataCallBack.
            var transBase = JsonHelper.JsonDeserializeObject<BusinessModel>(trans);
            //使用透传模式打开设备镜像以后，设备端才会发送投屏请求，所以大屏收到投屏请求以后直接通过通道开始投屏
            if (transBase.msgType == MsgType.MessageResponse)
            {
                if (transBase.bizType == BizType.MirrorCast)
                {
                    var mirroCast = JsonHelper.JsonDeserializeObject<BusinessModel<MirrorCastResponsePayload>>(trans);
                    if (mirroCast.payload.type == MirrorCastType.StartMirrorCast)
                    {
                        // Capture starts on the WPF dispatcher with the quality StartCast saved in
                        // selectCastQaulity, so StartCast has to run before the TV's start reply
                        // arrives; the 1920 by 1080 size is passed as given.
                        m_CastService.SetCast();
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            m_CastService.StartCaptureScreen(this.selectCastQaulity.CaptureQuality, 1920, 1080);
                            m_CastService.StartCaptureAudio();
                        }));
                    }
                }
                else if (transBase.bizType == BizType.CastStatusControl)
                {
                    //开启控制
                    var controlPayload = JsonHelper.JsonDeserializeObject<BusinessModel<CastStatusControlPayload>>(trans);
                    // Only the enable-control request type gets an answer, built from the
                    // request's taskId; other control types are just forwarded.
                    if (controlPayload.payload.parameterType == CastStatusControlType.OEcast_request_enable_control)
                    {
                        var controlResp = TransDataService.MakeSmartAllowControlResult(controlPayload.taskId);
                        m_CastService.SendTransdataRequest(controlResp);
                    }
                }
            }
            TransdataCallBack?.Invoke(trans);
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <returns></returns>
        public async Task<bool> Disconnect(string deviceId, System.Threading.CancellationToken token = default)
        {
            // Only TV and WindowsPC devices disconnect through the cast service; for others
            // nothing is sent and false is returned. The protocol follows the useTransData choice
            // made while connecting.
            if (ConnectByCastService())
            {
                if (this.useTransData)
                {
                    return await this.DisconnectForTVNew(deviceId, token);
                }
                else
                {
                    return await this.DisconnectForTV(token);
                }
            }
            return false;
        }

        /// <summary>
        /// 开始投屏
        /// </summary>
        /// <returns></returns>
        public async Task<bool> StartCast(CastQuality castQuality, System.Threading.CancellationToken cancellationToken = default)
        {
            // Saves the quality for TransdataCallback, then starts casting with the protocol
            // chosen at connect time. On the pass-through path it only sends the start and
            // enable-control requests and returns true, and capture begins later when the TV's
            // MirrorCast start reply arrives. On the older path it asks the TV to start with the
            // capture size for that quality before capturing locally.
            try
            {
                this.selectCastQaulity = castQuality;
                if (this.useTransData)
                {
                    this.StartCastForTVNew(castQuality);
                }
                else
                {
                    var captureInfo = CaptureScreenSDKService.Instance.GetCaptureInfo(castQuality.CaptureQuality);
                    var res = await m_CastService.StartCast(deviceId, this.deviceMac, captureInfo.width, captureInfo.height, 30, 40, castQuality.CaptureQuality, cancellationToken);
                    // Capture starts only once the TV has taken the start.
                    if (!res.Success)
                    {
                        return false;
                    }
                    m_CastService.StartCaptureScreen(castQuality.CaptureQuality, 1920, 1080);
                    m_CastService.StartCaptureAudio();
                }
                return true;
            }
            catch (Exception exp)
            {
                // Exceptions are logged with their stack trace and reported as false rather than
                // thrown.
                LogHelper.Error($"开始投屏发生异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// 大屏停止连接
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task<bool> DisconnectForTV(System.Threading.CancellationToken token = default)
        {
            // Once the disconnect request completes, the cast service is disposed and dropped, so
            // a new Connect is needed afterwards. A failed disconnect reply is only logged and
            // still returns true, while exceptions propagate to the caller.
            try
            {
                var result = await m_CastService.Disconnect(token);
                m_CastService.Dispose();
                m_CastService = null;
                if (result.Success)
                {
                    LogHelper.Info("大屏设备停止连接成功");
                }
                else
                {
                    LogHelper.Info("大屏设备停止连接失败" + result.Message);
                }
                return true;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// 大屏停止连接 透传
        /// </summary>
        /// <returns></returns>
        private async Task<bool> DisconnectForTVNew(string deviceId, System.Threading.CancellationToken token = default)
        {
            // Sends a DeviceDisconnect pass-through request under a new task id from
            // Utility.GuidTo16String and returns the service's boolean result; unlike
            // DisconnectForTV it keeps the cast service, and exceptions propagate.
            try
            {
                var taskId = Utility.GuidTo16String();
                var request = TransDataService.CreateBusinessRequest<DeviceDisconnectRequestPayload>(BizType.DeviceDisconnect, deviceId, taskId);
                request.payload = new DeviceDisconnectRequestPayload();
                request.payload.disconnectReason = DisconnectReason.Disconnect;
                var result = await m_CastService.DisconnectByTransdata(request, token);
                return result.Result;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// 大屏开始投屏 智投
        /// </summary>
        private void StartCastForTVNew(CastQuality castQuality)
        {
            // Looks up capture settings for the quality, then sends the start-cast request
            // followed by the enable-control request without waiting for replies; the TV's
            // responses arrive through TransdataCallback.
            try
            {
                var info = CaptureScreenSDKService.Instance.GetCaptureInfo(castQuality.CaptureQuality);

                var request = TransDataService.MakeStartTVCastByTransData(deviceId, info);
                m_CastService.SendTransdataRequest(request);
                var enableControlRequest = TransDataService.MakeEnableControlRequest(deviceId);
                m_CastService.SendTransdataRequest(enableControlRequest);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 大屏停止投屏
        /// </summary>
        /// <returns></returns>
        public bool StopCast()
        {
            // Pass-through path: stops audio and then screen capture locally, sends a stop-mirror
            // request and returns true without waiting for a reply. Older path: calls the
            // service's synchronous StopCast, logs the outcome and returns its success flag.
            using var cts = AppService.Instance.CreateCancellationTokenSource(5000);
            if (this.useTransData)
            {
                m_CastService.StopCapturAudio();
                m_CastService.StopCaptureScreen();
                var request = TransDataService.MakeStopMirrorByTransData(deviceId);
                m_CastService.SendTransdataRequest(request);
                return true;
            }
            else
            {
                var result = m_CastService.StopCast();
                if (result.Success)
                {
                    LogHelper.Info(this.connectip + "停止投屏成功");
                }
                else
                {
                    LogHelper.Info(this.connectip + "停止投屏失败" + result.Message);
                }
                return result.Success;
            }
        }
        /// <summary>
        /// Disposes the cast service if one exists but leaves the field pointing at the disposed
        /// instance.
        /// </summary>
        public void Dispose()
        {
            if (m_CastService != null)
            {
                m_CastService.Dispose();
            }
        }

        /// <summary>
        /// Values for this PC, sent during registration and the handshake. deviceMac takes the
        /// first MAC returned, with dashes removed; if none is returned, First throws while the
        /// object is being constructed.
        /// </summary>
        private string devName = ComputerHelper.GetPCName();
        private string deviceMac = ComputerHelper.GetMacByNetworkInterface().First().Replace("-", "");
        /// <summary>
        /// deviceId is filled in by ConnectToTV, and useTransData stays false until a TV reports
        /// its version.
        /// </summary>
        private string deviceId = "";
        private CastQuality selectCastQaulity;
        private bool useTransData = false;

        /// <summary>
        /// Parses the TV's version as an integer and stores the choice in useTransData: "40" or
        /// higher gives true, "39" gives false, and a value that does not parse as an integer, such
        /// as "4.0" or "abc", falls back to false.
        /// </summary>
        private bool UseTranDataInterface(string deviceVersion)
        {
            //设备返回版本号无效时，使用原版本
            if (int.TryParse(deviceVersion, out int version))
            {
                if (version > 39)
                {
                    this.useTransData = true;
                    return true;
                }
                else
                {
                    this.useTransData = false;
                    return false;
                }
            }
            else
            {
                this.useTransData = false;
                return false;
            }
        }


        [JsonIgnore]
        private Action<byte[]> TouchDataCallback;

        /// <summary>
        /// TV/PC
        /// </summary>
        /// <returns></returns>
        public bool ConnectByCastService()
        {
            // True only for TV and WindowsPC; these are the device types that connect, cast and
            // disconnect through CastService.
            if (this.devicetype == DeviceType.TV
                || this.devicetype == DeviceType.WindowsPC)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 根据设备描述设置智投类型
        /// </summary>
        /// <param name="desc"></param>
        public void SetDevicetypeByDescription(string desc)
        {
            // The description is upper-cased before the prefix test, so only upper-case prefixes
            // can match. A description matching neither prefix leaves devicetype unchanged, and a
            // null description throws.
            if (desc.ToUpper().StartsWith(UPnPDeviceType.Andorid_TV))
            {
                this.devicetype = DeviceType.TV;
            }
            else if (desc.ToUpper().StartsWith(UPnPDeviceType.Windows_PC))
            {
                this.devicetype = DeviceType.WindowsPC;
            }
        }

        public bool IsAppleMobileTerminal
        {
            get
            {
                // True for IOS and iPad, the same values LUDPActionDeviceType maps to iOS.
                return this.devicetype == DeviceType.iPad || this.devicetype == DeviceType.IOS;
            }
        }

        #endregion
    }

    #region app设备列表及状态信息

    #region 发送设备状态到app or 获取截图超时


    /// <summary>
    /// Serialized as a whole by JsonData; the int constructor sets only msgid, leaving msg null and
    /// the other numbers zero.
    /// </summary>
    public class DeviceCastMsgInfo
    {
        public DeviceCastMsgInfo()
        {

        }
        public DeviceCastMsgInfo(int msgId)
        {
            msgid = msgId;
        }
        public int msgid { get; set; }
        public string msg { get; set; }

        public int width { get; set; }

        public int height { get; set; }

        public int state { get; set; }

        public string JsonData()
        {
            return JsonHelper.JsonSerializerObject(this);
        }
    }
    #endregion

    #region 搜索设备

    /// <summary>
    /// Wraps a Windows DeviceInformation from device enumeration for display; DisplayName joins the
    /// name with its pairing state, for example "Speaker - Paired", and ToString returns it.
    /// </summary>
    public class DiscoveredDevice : INotifyPropertyChanged
    {
        public DeviceInformation DeviceInfo { get; private set; }

        public DiscoveredDevice(DeviceInformation deviceInfo)
        {
            DeviceInfo = deviceInfo;
        }

        public string DisplayName
        {
            get { return DeviceInfo.Name + " - " + (DeviceInfo.Pairing.IsPaired ? "Paired" : "Unpaired"); }
        }

        public override string ToString()
        {
            return this.DisplayName;
        }

        /// <summary>
        /// Applies the enumeration update to the same DeviceInformation instance rather than
        /// replacing it.
        /// </summary>
        public void UpdateDeviceInfo(DeviceInformationUpdate update)
        {
            DeviceInfo.Update(update);

            // Since the Name of the DiscoveredDevice is based off of the Name of the DeviceInfo, that may have changed as well.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DisplayName"));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }


    #endregion

    #endregion


}
