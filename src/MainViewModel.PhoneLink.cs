/*
 * Starts the phone-link SDK and turns its three callback streams into app state and messenger
 * events. InitCastSdk subscribes the handlers before it starts the SDK, then starts the device
 * watcher, file transfer, the DLNA announcement and the Bluetooth LE broadcast. Device-list
 * callbacks merge into DeviceList by MAC. Status callbacks are parsed into SDKMsgInfo and switched
 * on msgid on the UI thread. Phone business messages are switched on bizType, and replies go back
 * through SendUserData on the sender's socket. connectedSocketId is the shared connection state:
 * OnPhoneConnected sets it, OnDeviceExit resets it to -1, and the senders read it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Model;
using ValvaTo.Model.Cast;
using ValvaTo.Model.Cast.Request;
using ValvaTo.Model.Cast.Response;
using ValvaTo.Model.EventHandles;
using ValvaTo.Model.EventHandles.CastDesktopEvent;
using ValvaTo.Model.EventHandles.CmdEvent;
using ValvaTo.Model.EventHandles.SmartControlEvent;
using ValvaTo.Model.TransData;
using ValvaTo.Services;

namespace ValvaTo
{
    /// <summary>
    /// The phone link: starts the SDK, and turns its messages and the phones' business messages
    /// into the events the windows wait for.
    /// </summary>
    public partial class MainViewModel
    {
        /// <summary>
        /// Sends a business message to a phone over the SDK's user-data channel of its socket.
        /// </summary>
        internal Func<BusinessModel, int, int> SendUserData = (model, socketId) => FreelinkService.Instance.SdkSendUserData<object>(model, socketId);

        /// <summary>
        /// The ports this PC takes files on, which the phones and TVs are told.
        /// </summary>
        private const int FileControlPort = 7735;
        /// <summary>
        /// FileDataPort reaches only TransferInit; FileControlPort also goes into the DLNA
        /// announcement and into the Bluetooth connect reply.
        /// </summary>
        private const int FileDataPort = 7736;

        /// <summary>
        /// Created on first read of DeviceList, so it is never null for the bindings.
        /// </summary>
        private ObservableCollection<CmdRDeviceInfo> deviceList;
        /// <summary>
        /// Created on first use through TrafficMonitor, which the state check and the throughput
        /// test share.
        /// </summary>
        private TrafficDataMonitorService trafficMonitor;
        /// <summary>
        /// Replaced by a new instance each time StartDlna runs.
        /// </summary>
        private DLNAService dlnaService;
        /// <summary>
        /// -1 means no phone is connected; ClostSocket, StopMirror and StopDesktopCast do nothing
        /// to the phone while it is below zero.
        /// </summary>
        private int connectedSocketId = -1;
        /// <summary>
        /// Read when the video size arrives, so the audio switch shows only for an Android phone.
        /// </summary>
        private DeviceType connectedDeviceType = DeviceType.None;

        /// <summary>
        /// Cleared and refilled from each Show_PairDevice message.
        /// </summary>
        private ObservableCollection<CmdRDeviceInfo> pairDeviceList;
        private System.Windows.Input.ICommand commandSelectPairDevice;
        /// <summary>
        /// At most one pairing dialog exists; its Closed handler sets this back to null, so a later
        /// pairing list opens a new dialog instead of only refreshing the old one.
        /// </summary>
        private WindowDialogPairList pairListDialog;

        /// <summary>
        /// The devices the SDK has found.
        /// </summary>
        public ObservableCollection<CmdRDeviceInfo> DeviceList => deviceList ??= new ObservableCollection<CmdRDeviceInfo>();

        /// <summary>
        /// The devices the SDK offers for pairing.
        /// </summary>
        public ObservableCollection<CmdRDeviceInfo> PairDeviceList => pairDeviceList ??= new ObservableCollection<CmdRDeviceInfo>();

        /// <summary>
        /// Pairs with the device chosen from the pairing list.
        /// </summary>
        public System.Windows.Input.ICommand CommandSelectPairDevice => commandSelectPairDevice ??= new ViewModel.Command(o =>
        {
            // The command parameter, the chosen list item, is handed to the SDK as JSON.
            FreelinkService.Instance.SdkSelectPairDevice(JsonConvert.SerializeObject(o));
            // Closing fires the dialog's Closed handler, which clears pairListDialog.
            pairListDialog?.Close();
        });

        /// <summary>
        /// Starts the phone-link SDK with the app's version, then its device watcher and the DLNA
        /// announcement; BlueLoaded tells the window that the start is over.
        /// </summary>
        public async Task InitCastSdk()
        {
            // Any step that throws skips the steps after it, but the finally block still runs.
            try
            {
                // The handlers are attached before IntFreeLink, so messages the SDK raises while
                // starting already reach them.
                var sdk = FreelinkService.Instance;
                // Each callback body goes through RunLogged. OnBluetoothData has its own try/catch
                // and is attached without it.
                sdk.EventDeviceRefreshed += (s, json) => RunLogged(() => OnDeviceRefreshed(json));
                sdk.EventDeviceStatusRefreshed += (s, json) => RunLogged(() => OnDeviceStatus(json));
                sdk.EventRecvUserData += (s, e) => RunLogged(() => OnUserData(e.Data, e.SocketId));
                sdk.EventBluetoothData += (s, data) => OnBluetoothData(data);
                // Starting runs on a pool thread and is awaited, so the caller's thread is not
                // held. The result callback only logs.
                await Task.Run(() => sdk.IntFreeLink(result => LogHelper.Info("SDK 初始化结果：" + result), AppService.Instance.GetAppVersion()));
                // The SDK logs beside the app's own, where the log upload takes them from.
                sdk.SdkSetLog(1, System.IO.Directory.CreateDirectory(System.IO.Path.Combine(ServiceSystem.AppFolder, "logs", "xpsdk")).FullName);
                // The watcher starts only after the SDK and its log folder are set up.
                sdk.IntWatcher(true);
                // Read here, before StartBleBroadcast, which broadcasts only when this is 1;
                // AnswerStateCheck reads it later.
                BleSurpportType = sdk.GetIsBleSurpport();
                // The driver state is true only when the SDK answers 1.
                DriverState = sdk.SdkGetDriverState(0) == 1;
                // The file-transfer side takes this PC's name and both ports before any phone can
                // send.
                FileTransferViewModel.Instance.TransferInit(AppService.Instance.GetDeviceName(), FileControlPort, FileDataPort);
                StartDlna();
                // Awaited last, so BlueLoaded fires only after the broadcast call returns or
                // throws.
                await StartBleBroadcast(sdk);
            }
            catch (Exception ex)
            {
                // The failure is logged and InitCastSdk itself does not throw.
                LogHelper.Error($"初始化 SDK 失败，Message:{ex.Message},StackTrace:{ex.StackTrace}");
            }
            finally
            {
                // Fires on success and on failure alike; SdkVersion may still be empty if no
                // status message has carried sdkversion yet.
                BlueLoaded?.Invoke(this, SdkVersion);
            }
        }

        /// <summary>
        /// Runs the app's part of an SDK callback; what it throws is logged, not let into the SDK.
        /// </summary>
        private static void RunLogged(Action work)
        {
            // Wraps a single callback so that one bad message does not stop the next ones.
            try
            {
                work();
            }
            catch (Exception ex)
            {
                // Only the message and the stack trace are kept; the exception does not reach the
                // SDK's thread.
                LogHelper.Error($"处理 SDK 回调失败，Message:{ex.Message},StackTrace:{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Announces this PC on the network for the phones and TVs that find devices by DLNA.
        /// </summary>
        private void StartDlna()
        {
            dlnaService = new DLNAService();
            // The found, left and expired callbacks only log the device's friendly name.
            dlnaService.Init(d => LogHelper.Info("DLNA 发现设备：" + d.FriendlyName), d => LogHelper.Info("DLNA 设备离开：" + d.FriendlyName), d => LogHelper.Info("DLNA 设备过期：" + d.FriendlyName));
            // Without a local IP address the service is created but this PC is not announced.
            var ip = ComputerHelper.GetIPAddress();
            if (!string.IsNullOrEmpty(ip))
            {
                // The announcement carries the device name, the IP, the control port as text and
                // the Bluetooth MAC.
                dlnaService.BroadcastMyself(AppService.Instance.GetDeviceName(), ip, FileControlPort.ToString(), ComputerHelper.BlueToothMac);
            }
        }

        /// <summary>
        /// Where the SDK supports Bluetooth LE, it announces this PC's address to the phones.
        /// </summary>
        private async Task StartBleBroadcast(FreelinkService sdk)
        {
            var ip = ComputerHelper.GetIPAddress();
            var mac = ComputerHelper.BlueToothMac;
            // A broadcast needs all three: BleSurpportType equal to 1, an IP address and a
            // Bluetooth MAC; if any is missing, nothing is sent.
            if (BleSurpportType != 1 || string.IsNullOrEmpty(ip) || string.IsNullOrEmpty(mac))
            {
                return;
            }
            // The SDK takes the IP packed into an int and the MAC as bytes.
            await sdk.SdkStartBroadcast(0, NetworkInterfaceService.IPAddressToInt(ip), NetworkInterfaceService.MacAddressStringToByte(mac));
        }

        /// <summary>
        /// A phone asks over Bluetooth to connect by Wi-Fi Direct: its group is found, and the
        /// addresses, or the failure, go back over the same channel.
        /// </summary>
        private async void OnBluetoothData(byte[] data)
        {
            // async void has no caller to take an exception, so the whole body is caught here.
            try
            {
                // The Bluetooth payload is UTF-8 JSON.
                var request = JsonConvert.DeserializeObject<Model.BluetoothSocket.BleSocketP2PConnectFromPhoneRequest>(Encoding.UTF8.GetString(data));
                // A null request or an empty p2p_name is dropped without a reply.
                if (string.IsNullOrEmpty(request?.p2p_name))
                {
                    return;
                }
                // Disposed when the method returns, after the reply has been sent.
                using var timeout = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(30));
                // The wait for the phone's group ends after at most 30 seconds through the second
                // token; the first token never cancels.
                var result = await WiFiDirectDispatcher.GetAndroidIp(request.p2p_name, request.p2p_mac, System.Threading.CancellationToken.None, timeout.Token);
                // On failure result.Result may be null, so both addresses go as null with Fail;
                // the control port is sent either way.
                FreelinkService.Instance.SdkSendRFCommData(result.Result?.RemoteIPAddress, result.Result?.LocalIPAddress, FileControlPort,
                    BLSocketConnectType.StartConnect, result.Success ? BLSocketResponseType.Success : BLSocketResponseType.Fail);
            }
            catch (Exception ex)
            {
                // If any step throws, only the message is logged and no reply goes back to the
                // phone.
                LogHelper.Error("处理蓝牙连接请求失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Lets go of the connected phone.
        /// </summary>
        public void ClostSocket()
        {
            // Does nothing when no phone is connected.
            if (connectedSocketId >= 0)
            {
                // The return value is discarded. connectedSocketId is not reset here; OnDeviceExit
                // does that.
                _ = FreelinkService.Instance.SdkDisconnetDevice(connectedSocketId);
            }
        }

        #region 设备列表

        /// <summary>
        /// The SDK's device list, one device or many, updates the devices by their MAC.
        /// </summary>
        public void OnDeviceRefreshed(string json)
        {
            // Raised with the raw JSON before parsing, so listeners get it even when parsing
            // fails.
            EventReviceDevice?.Invoke(this, json);
            try
            {
                // A leading "[" after whitespace means an array. For example, "[{…},{…}]" gives
                // two devices, and a single "{…}" is wrapped into a one-element array.
                var devices = json.TrimStart().StartsWith("[") ? JsonConvert.DeserializeObject<CmdRDeviceInfo[]>(json) : new[] { JsonConvert.DeserializeObject<CmdRDeviceInfo>(json) };
                // DeviceList is bound to the window, so it is changed only on the dispatcher.
                AppService.Instance.DispatcherInvoke(() =>
                {
                    // A JSON null, in the array or alone, becomes a null element and is skipped.
                    foreach (var device in devices.Where(d => d != null))
                    {
                        // A device with a null MAC matches any known device whose MAC is also
                        // null.
                        var known = DeviceList.FirstOrDefault(d => d.mac == device.mac);
                        if (known == null)
                        {
                            // A device with a new MAC is appended.
                            DeviceList.Add(device);
                        }
                        else
                        {
                            // A known device is updated in place, so references to it, such as
                            // SelectItem, see the new values. devicetype and SocketId are not
                            // copied.
                            known.name = device.name;
                            known.connectip = device.connectip;
                            known.commport = device.commport;
                            known.dataport = device.dataport;
                            known.paire = device.paire;
                            known.keyindex = device.keyindex;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // A list that cannot be parsed leaves DeviceList unchanged.
                LogHelper.Error("解析设备列表失败：" + ex.Message);
            }
        }

        #endregion

        #region SDK 状态消息

        /// <summary>
        /// One status message of the SDK, sent on as the event that stands for its msgid, on the UI
        /// thread since its receivers are windows.
        /// </summary>
        public void OnDeviceStatus(string json)
        {
            // Raised with the raw JSON before parsing.
            EventReviceCmd?.Invoke(this, json);
            SDKMsgInfo info;
            try
            {
                // Parsed on the SDK's thread; only the dispatch moves to the UI thread.
                info = JsonConvert.DeserializeObject<SDKMsgInfo>(json);
            }
            catch (Exception ex)
            {
                LogHelper.Error("解析 SDK 消息失败：" + ex.Message);
                // A malformed message is logged and dropped.
                return;
            }
            // The JSON literal null parses to null and is ignored.
            if (info != null)
            {
                // BeginInvoke queues the dispatch and does not wait for it. With no current
                // Application the message is dropped, and errors in the handlers are logged by
                // RunLogged.
                System.Windows.Application.Current?.Dispatcher.BeginInvoke(() => RunLogged(() => DispatchStatus(info, json)));
            }
        }

        /// <summary>
        /// Sends on the event that stands for the message's msgid, with the fields its receivers
        /// read; json is the message as the SDK gave it.
        /// </summary>
        internal void DispatchStatus(SDKMsgInfo info, string json)
        {
            LogHelper.Info($"SDK 消息 {info.msgid} {info.msgidDetail}");
            // An empty sdkversion keeps the version reported earlier.
            if (!string.IsNullOrEmpty(info.sdkversion))
            {
                SdkVersion = info.sdkversion;
            }
            var messenger = WeakReferenceMessenger.Default;
            // An msgid that matches no case below raises nothing beyond the log line.
            switch ((MSG_ID)info.msgid)
            {
                case MSG_ID.Device_Init:
                    // 1 means the screen lock has a password; any other value clears HasPassword.
                    HasPassword = info.hasPassword == 1;
                    messenger.Send(new Device_Init_Event { jsonData = json, DeviceType = info.dev_type, ShowLoading = true });
                    break;
                case MSG_ID.Device_Exit:
                    // Device_Exit and Socket_Disconnect end the connection the same way.
                    OnDeviceExit();
                    break;
                case MSG_ID.Device_Lock:
                    HasPassword = info.hasPassword == 1;
                    messenger.Send(new Device_Lock_Event { state = info.state, DeviceType = info.dev_type });
                    break;
                case MSG_ID.Device_AudioChange:
                    messenger.Send(new Device_AudiChange_Event { State = info.state });
                    break;
                case MSG_ID.Device_Pair:
                    IsPaire = info.paire == 1;
                    messenger.Send(new Device_Pair_Event { device = info, jsonData = json });
                    break;
                case MSG_ID.Device_Hid_SUCCESSED:
                    messenger.Send(new Device_Hid_SUCCESSED_Event { VisibilityHidIsConnected = true, VisibilityHidIsConnecting = false });
                    break;
                case MSG_ID.Device_Hid_DISCONNECT:
                    messenger.Send(new Device_Hid_DISCONNECT_Event { VisibilityHidIsConnected = false, VisibilityHidIsConnecting = false });
                    break;
                case MSG_ID.Device_A2dp_SUCCESSED:
                    messenger.Send(new Device_A2dp_SUCCESSED_Event { VisibilityA2dpIsConnected = true, VisibilityA2dpIsConnecting = false });
                    break;
                case MSG_ID.Device_A2dp_DISCONNECT:
                    messenger.Send(new Device_A2dp_DISCONNECT_Event { VisibilityA2dpIsConnected = false, VisibilityA2dpIsConnecting = false });
                    break;
                case MSG_ID.Server_Airplay_Size:
                case MSG_ID.Android_Video_Size:
                    // Both size messages parse the same JSON a second time as DeviceCastMsgInfo.
                    var screen = JsonConvert.DeserializeObject<DeviceCastMsgInfo>(json);
                    // The cast counts as running from the first screen size.
                    VisibilityCosting = true;
                    EventDeviceScreenInfoRefreshed?.Invoke(this, screen);
                    // ShowAudio is true only when the connected phone is Android.
                    messenger.Send(new Android_Video_Size_Event { ShowAudio = connectedDeviceType == DeviceType.Android, DeviceScreen = screen });
                    break;
                case MSG_ID.Server_Airplay_Decoder:
                    // Decoder messages are raised both as a C# event and as a messenger event, for
                    // both kinds of listener.
                    EventAirplayDecoder?.Invoke(this, json);
                    messenger.Send(new Server_Airplay_Decoder_Event { jsonData = json });
                    break;
                case MSG_ID.Android_Video_Decoder:
                    EventAndroidDecoder?.Invoke(this, json);
                    messenger.Send(new Android_Video_Decoder_Event { jsonData = json });
                    break;
                case MSG_ID.Device_BluetoothWifi_State:
                    // HID comes from hidenable, BLE from state and pairing from paire; each is
                    // true only when its value is 1.
                    messenger.Send(new BluetoothStatusEvent { HidIsConnect = info.hidenable == 1, BleIsOpen = info.state == 1, isPaired = info.paire == 1 });
                    break;
                case MSG_ID.Bluetooth_Mac:
                    messenger.Send(new Bluetooth_Mac_Event { newData = info });
                    break;
                case MSG_ID.Device_Mirror_Start:
                    // The SDK waits for the user's answer, which AskAcceptMirror sends back.
                    AskAcceptMirror(info, json);
                    break;
                case MSG_ID.Start_mirror:
                    // Unlike Device_Mirror_Start, this opens the cast area without asking the
                    // user.
                    EventStartCostWorkingArea?.Invoke(this, true);
                    break;
                case MSG_ID.Show_PairDevice:
                    ShowPairList(info);
                    break;
                case MSG_ID.Disconnect_Ok:
                    messenger.Send(new Device_Disconnect_Ok_Event());
                    break;
                case MSG_ID.Wifi_CONNECT:
                    // The connection's socket, type and device are taken from this message.
                    OnPhoneConnected(info, json);
                    break;
                case MSG_ID.Diconnect_mirror:
                    // Only the cast ends here; connectedSocketId stays, so the phone remains
                    // connected.
                    VisibilityCosting = false;
                    EventCostExit?.Invoke(this, info);
                    messenger.Send(new Diconnect_mirror_Event());
                    messenger.Send(new Model.EventHandles.CastWindowEvent.CastExitEvent());
                    break;
                case MSG_ID.RequestHidCtrol:
                    // One flag, hidenable equal to 1, sets both the HID-enabled and the
                    // HID-connected fields.
                    messenger.Send(new RequestHidControl_Event { EnableHid = info.hidenable == 1, VisibilityHidIsConnected = info.hidenable == 1 });
                    break;
                case MSG_ID.Socket_Active_OK:
                    // The retry count goes on as the event's argument.
                    EventSocketActiveOk?.Invoke(this, info.retry);
                    break;
                case MSG_ID.Socket_Active_Error:
                    EventSocketActiveError?.Invoke(this, info.retry);
                    break;
                case MSG_ID.Socket_Disconnect:
                    OnDeviceExit();
                    break;
                case MSG_ID.Device_WifiDirector_State:
                    messenger.Send(new DeviceWifiDirectorState_Event { newData = info });
                    // The registered checks run after the event is sent, with the message as their
                    // state. When reached through OnDeviceStatus, they run on the UI thread.
                    RunWiFiDirectStartAPCheck(info);
                    break;
            }
        }

        /// <summary>
        /// The pairing list of the SDK's message; closing it refuses the pairing.
        /// </summary>
        private void ShowPairList(SDKMsgInfo info)
        {
            // Each pairing message replaces the whole list; a null list leaves it empty.
            PairDeviceList.Clear();
            foreach (var device in info.list ?? Array.Empty<CmdRDeviceInfo>())
            {
                PairDeviceList.Add(device);
            }
            // If the dialog is already open, only its list changes, since the dialog reads
            // PairDeviceList.
            if (pairListDialog == null)
            {
                pairListDialog = new WindowDialogPairList();
                // Clearing the field on close lets the next pairing message open a new dialog.
                pairListDialog.Closed += (s, e) => pairListDialog = null;
                pairListDialog.Show();
            }
        }

        /// <summary>
        /// A phone asks to cast to this PC: the user accepts or refuses.
        /// </summary>
        private void AskAcceptMirror(SDKMsgInfo info, string json)
        {
            // The empty texts are replaced by the view model set as DataContext next.
            var dialog = new WindowDialogYesOrNoCost("", "", "", "");
            // The phone's name falls back from dev_name to name.
            var viewModel = new WindowDialogCostViewModel("投屏请求", info.dev_name ?? info.name, "请求投屏至本机", "接受", "拒绝");
            dialog.DataContext = viewModel;
            viewModel.RequestClose += result =>
            {
                // The dialog closes before the SDK is answered, whichever button was pressed.
                dialog.Close();
                // The SDK gets 1 to accept or 0 to refuse, with the request's original JSON.
                FreelinkService.Instance.SdkAcceptMirror(result == ButtonResult.Yes ? 1 : 0, json);
                if (result == ButtonResult.Yes)
                {
                    // The cast area opens only on acceptance.
                    EventStartCostWorkingArea?.Invoke(this, true);
                }
            };
            // Kept above other windows so the request is seen.
            dialog.Topmost = true;
            // Show is not modal, so the status dispatch returns at once and the answer comes
            // later.
            dialog.Show();
        }

        /// <summary>
        /// A phone connected: it becomes the device the windows work with.
        /// </summary>
        private void OnPhoneConnected(SDKMsgInfo info, string json)
        {
            // From here on, the senders use this socket for the phone.
            connectedSocketId = info.socketid;
            connectedDeviceType = info.dev_type;
            // A known device with the same MAC is reused; an empty MAC never matches, so a new
            // device is made.
            var device = DeviceList.FirstOrDefault(d => !string.IsNullOrEmpty(info.mac) && d.mac == info.mac) ?? new CmdRDeviceInfo { mac = info.mac };
            // Each field prefers the message's value, then its fallback, then the stored value;
            // for example, with no dev_name, name is used.
            device.name = info.dev_name ?? info.name ?? device.name;
            device.devicetype = info.dev_type;
            device.connectip = info.phoneip ?? info.ip ?? device.connectip;
            device.commport = info.commport ?? device.commport;
            device.dataport = info.dataport ?? device.dataport;
            // Every SocketId is rewritten on each connect, even when the device was already known.
            device.SocketId = info.socketid;
            device.paire = info.paire;
            // DropFiles, StopMirror and SendPendingFiles read SelectItem.
            SelectItem = device;
            IsPaire = info.paire == 1;
            // A null clientversion is passed as an empty string.
            ShowEnableCopyPaste = AppService.Instance.UseTransDataInterface(info.dev_type, info.clientversion ?? "");
            VisibilityWifiConnect = true;
            // VisibilityIsIOS is computed from SelectItem, whose setter raises only its own name.
            RaisePropertyChanged(nameof(VisibilityIsIOS));
            WeakReferenceMessenger.Default.Send(new Wifi_Connect_Event { newData = info, jsonData = json });
            WeakReferenceMessenger.Default.Send(new ConnectToDeviceEvent { DeviceType = info.dev_type });
            // Runs after SelectItem is set, because SendFileCmd sends to it.
            SendPendingFiles();
        }

        /// <summary>
        /// The connected phone left: its cast ends, the desktop cast's float with it, and the home
        /// page comes back.
        /// </summary>
        private void OnDeviceExit()
        {
            // Resetting to -1 makes the socket checks in this class skip the phone until the next
            // connect.
            connectedSocketId = -1;
            connectedDeviceType = DeviceType.None;
            VisibilityCosting = false;
            VisibilityWifiConnect = false;
            // Passes null, where a mirror disconnect passes its message.
            EventCostExit?.Invoke(this, null);
            WeakReferenceMessenger.Default.Send(new Model.EventHandles.CastWindowEvent.CastExitEvent());
            // Also ends a desktop cast that is flowing to the phone.
            WeakReferenceMessenger.Default.Send(new StopCaptureDesktopByPhoneEvent());
            // SelectItem is left as it was.
            WeakReferenceMessenger.Default.Send(new Device_Exit_Cmd_Event());
        }

        #endregion

        #region 手机业务消息

        /// <summary>
        /// A business message of a phone, handled by its bizType; replies go back on its socket.
        /// </summary>
        public void OnUserData(byte[] data, int socketId)
        {
            // Business messages are UTF-8 JSON.
            string json = Encoding.UTF8.GetString(data);
            LogHelper.Info("接收到 TransData:" + json);
            BusinessModel message;
            try
            {
                // First parsed without a payload type, only to read bizType, msgType and taskId.
                message = JsonConvert.DeserializeObject<BusinessModel>(json);
            }
            catch (Exception ex)
            {
                LogHelper.Error("解析 TransData 失败：" + ex.Message);
                return;
            }
            if (message == null)
            {
                // The JSON literal null gives no message and is ignored.
                return;
            }
            var messenger = WeakReferenceMessenger.Default;
            // A bizType with no case here is only logged.
            switch (message.bizType)
            {
                case BizType.DeviceStateCheck:
                    // Only requests are answered; any other msgType is ignored.
                    if (message.msgType == MsgType.MessageRequest)
                    {
                        AnswerStateCheck(message, socketId);
                    }
                    break;
                case BizType.CopyPastShare:
                    if (message.msgType == MsgType.MessageRequest)
                    {
                        // Parsed again with its payload type, from the same JSON.
                        var copy = JsonConvert.DeserializeObject<BusinessModel<CopyPastShareRequestPayload>>(json);
                        // A missing payload reads as an empty string.
                        messenger.Send(new ReceiveCopyPasteEvent { CopyPasteContent = ReadClipboardData(copy.payload?.clipboardData ?? ""), DeviceName = copy.devName });
                        // The reply carries the request's taskId, so the phone can match it.
                        var reply = TransDataService.CreateBusinessResponse<CopyPastShartResponsePayload>(BizType.CopyPastShare, message.taskId);
                        reply.payload = new CopyPastShartResponsePayload();
                        SendUserData(reply, socketId);
                    }
                    else
                    {
                        var answer = JsonConvert.DeserializeObject<BusinessModel<CopyPastShartResponsePayload>>(json);
                        // Success is true only when the payload's status is Success; a missing
                        // payload counts as failure.
                        messenger.Send(new ShareCopyPasteResponseEvent { Success = answer.payload?.status == BusinessStatus.Success });
                    }
                    break;
                case BizType.SmartControl:
                    var control = JsonConvert.DeserializeObject<BusinessModel<SmartControlRequestPayload>>(json);
                    // Only BeginControl sets the flag. Any other type, or no payload, clears it
                    // first, so EndSmartControl then returns early and sends no EndControl back to
                    // the phone.
                    smartControlByPhone = control.payload?.type == BusinessSmartControlType.BeginControl;
                    if (smartControlByPhone)
                    {
                        messenger.Send(new StartMirrorFromWindowPCEvent());
                    }
                    else
                    {
                        messenger.Send(new StopSmartControlEvent());
                    }
                    break;
                case BizType.MirrorCast:
                    var mirror = JsonConvert.DeserializeObject<BusinessModel<MirrorCastResponsePayload>>(json);
                    // Only StopMirrorCast stops the cast; any other type, or a missing payload,
                    // starts the desktop cast to the phone.
                    if (mirror.payload?.type == MirrorCastType.StopMirrorCast)
                    {
                        messenger.Send(new StopCaptureDesktopByPhoneEvent());
                    }
                    else
                    {
                        messenger.Send(new BeginCastDesktopEvent { FlowType = CastDesktopFlowType.FlowToPhone });
                    }
                    break;
                case BizType.CastStatusControl:
                    var status = JsonConvert.DeserializeObject<BusinessModel<CastStatusControlPayload>>(json);
                    // Only the enable-control request is answered, with the same taskId; other
                    // parameter types are ignored.
                    if (status.payload?.parameterType == CastStatusControlType.OEcast_request_enable_control)
                    {
                        SendUserData(TransDataService.MakeSmartAllowControlResult(message.taskId), socketId);
                    }
                    break;
                case BizType.DeviceDisconnect:
                    // The phone's own disconnect ends the connection just as the SDK's exit
                    // message does.
                    OnDeviceExit();
                    break;
                case BizType.TrafficMonitor:
                    var traffic = JsonConvert.DeserializeObject<BusinessModel<TrafficMonitorReqPayload>>(json);
                    // A missing flag counts as Begin. The task is not awaited, so the message loop
                    // goes on.
                    _ = AnswerTrafficMonitor(traffic.payload?.flag ?? TrafficMonitorActionType.Begin, socketId);
                    break;
            }
        }

        /// <summary>
        /// A phone's clipboardData is a file's absolute path, base64 text or a base64 image: text
        /// is decoded, a path or an image is handed on as it came.
        /// </summary>
        private static string ReadClipboardData(string data)
        {
            // Base64 decodes to at most three quarters of its length, so a buffer of data.Length
            // bytes always fits.
            var bytes = new byte[data.Length];
            // A path like C:\a.txt fails here, because ':' and '\' are not base64 characters.
            // "aGk=" decodes to 2 bytes.
            if (Convert.TryFromBase64String(data, bytes, out int length))
            {
                try
                {
                    // The strict decoder throws on bytes that are not valid UTF-8, so such data,
                    // an image's for instance, is kept as it came. For example, "aGk=" becomes
                    // "hi".
                    return new UTF8Encoding(false, true).GetString(bytes, 0, length);
                }
                catch (DecoderFallbackException)
                {
                }
            }
            // Text that is not base64, or not UTF-8 once decoded, is returned unchanged.
            return data;
        }

        /// <summary>
        /// Shares the PC's copied text, base64 as the phones read it, with the connected phone;
        /// its answer comes back as ShareCopyPasteResponseEvent.
        /// </summary>
        internal void ShareCopyPaste(string text)
        {
            // Each share is a new request with this PC's device id and a fresh task id from
            // Utility.GuidTo16String.
            var request = TransDataService.CreateBusinessRequest<CopyPastShareRequestPayload>(BizType.CopyPastShare, AppService.Instance.GetDeviceId(), Helper.Utils.Utility.GuidTo16String());
            // For example, "hi" is sent as "aGk=".
            request.payload = new CopyPastShareRequestPayload { clipboardData = Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) };
            // Sent on the current socket.
            SendUserData(request, connectedSocketId);
        }

        /// <summary>
        /// Answers a phone's state check with this PC's address, ports and Bluetooth support.
        /// </summary>
        private void AnswerStateCheck(BusinessModel message, int socketId)
        {
            // BleSurpportType 1 or 2 sets the first flag and only 1 sets the second; -2 sets
            // neither. Reading TrafficMonitor.Port creates the monitor if needed.
            var reply = TransDataService.MakeDeviceCheckResponse(message.taskId, NetworkInterfaceService.GetLocalIPAddress(), BleSurpportType == 1 || BleSurpportType == 2, BleSurpportType == 1, TrafficMonitor.Port);
            SendUserData(reply, socketId);
        }

        /// <summary>
        /// Created once and reused, so the port given in the state check is the one the throughput
        /// test counts on.
        /// </summary>
        private TrafficDataMonitorService TrafficMonitor => trafficMonitor ??= new TrafficDataMonitorService();

        /// <summary>
        /// The phone's throughput test: begin counts what arrives on the monitor's port, end
        /// answers the totals.
        /// </summary>
        private async Task AnswerTrafficMonitor(TrafficMonitorActionType flag, int socketId)
        {
            if (flag == TrafficMonitorActionType.Begin)
            {
                // Counting starts before the reply, so the phone sends only after the monitor is
                // listening.
                TrafficMonitor.StartMonitor(null);
                SendUserData(TransDataService.MakeStartTrafficMonitorResponse(), socketId);
            }
            else
            {
                // Stopping is awaited, so the totals are final before they are sent.
                var result = await TrafficMonitor.StopMonitor();
                // Without a result no reply is sent.
                if (result != null)
                {
                    SendUserData(TransDataService.MakeStopTrafficMonitorResponse(result.StartTime, result.EndTime, result.TotalPacket, result.MBps), socketId);
                }
            }
        }

        #endregion
    }
}
