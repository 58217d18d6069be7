/*
 * Brings up a Windows Wi-Fi Direct link to a phone: Apple-type devices are served by checking and
 * starting the system hotspot through WiFiDirectAdvertisementService, and Android devices by
 * finding the peer by name with DeviceWatcherService and connecting to get its P2P addresses. A
 * background guard loop, gated by manualResetEventSlim and ReceiveBLEMAC, re-checks the hotspot
 * every couple of seconds and reports through WiFiDirectStatusChanged. The canWFDForConnect flag
 * is shared by all paths: GetAndroidIp clears it while an Android lookup runs, and
 * StartWiFiDirectForConnect and the Android guard check do nothing while it is false.
 * TaskCompletionSource fields turn watcher event callbacks into awaitable results, and
 * cancellation tokens cancel them. Outcomes come back as BizResult codes that callers branch on.
 */
using Newtonsoft.Json;
using ValvaTo.Enums;
using ValvaTo.Model;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using Windows.Networking;
using Windows.Services.Store;
using Windows.System;

namespace ValvaTo.Services
{
    public class WiFiDirectDispatcherService
    {
        private const int MAX_SEARCH_TIME = 60;

        public int WiFiDirectPort { get; set; }

        public Action<NetworkCheckStatus> CheckNetworkBeforeStartAP { get; set; }

        /// <summary>
        /// Raised with a status and a bool; the bool is the needUpdate value passed through by
        /// NeedStartWifiDirect, while the guard checks and StartWiFiDirectWhenBLEMac always pass
        /// true.
        /// </summary>
        public Action<WiFiDirectStatus, bool> WiFiDirectStatusChanged { get; set; }

        /// <summary>
        /// Raised with true from FromIdTimeoutCompelet, after canWFDForConnect has been set back to
        /// true.
        /// </summary>
        public Action<bool> AndroidFromIdTimeoutCompleted { get; set; }

        /// <summary>
        /// Chooses the iOS or Android branch in the guard loop, NeedStartWifiDirect and
        /// StartWiFiDirectWhenBLEMac; set by the constructor, StartGuard and, as a side effect,
        /// AcceptBLSocketConnect.
        /// </summary>
        public DeviceType CurrentDeviceType { get; private set; } = DeviceType.None;

        private DeviceWatcherService deviceWatcherService;

        /// <summary>
        /// Filled by OnDeviceAdded, pruned by OnDeviceRemoved and cleared at the start of each
        /// search round, so OnEnumerationCompleted scans only devices seen in the current round.
        /// </summary>
        public ObservableCollection<DiscoveredDevice> discoveredDevices = new ObservableCollection<DiscoveredDevice>();

        private string bluetoothMacAddress = "";

        /// <summary>
        /// Within this class it is set to System by a successful StartHotspot and to None by
        /// StopWifDirect; NeedStartWifiDirect treats only the Advertisement value specially.
        /// </summary>
        private WiFiDirectType currentWiFiDirectType = WiFiDirectType.None;

        private WiFiDirectAdvertisementService wiFiDirectAdvertisementService;

        /// <summary>
        /// Hotspot credentials. StartWiFiDirectWhenBLEMac overwrites them, but
        /// SetCanStartForIos(ssid, password) and StartWiFiDirectForConnect fill them only when both
        /// are blank, so the first non-blank pair sticks.
        /// </summary>
        private string ssid = "";

        private string password = "";

        /// <summary>
        /// Matched with exact string equality against DeviceInfo.Name in OnDeviceAdded and
        /// OnEnumerationCompleted.
        /// </summary>
        private string currentSearchAndroidName = "";

        /// <summary>
        /// Reset to 1 at the start of a search and only written to the logs.
        /// </summary>
        private int searchLoop = 1;

        /// <summary>
        /// Stored by GetAndroidIp; the device match in this class goes by name only.
        /// </summary>
        private string currentSearchDeviceMacAddress = "";

        /// <summary>
        /// Completed only by cancellation from the PC-side token, so GetAndroidIp can stop waiting
        /// on the watcher as soon as the user cancels.
        /// </summary>
        private TaskCompletionSource<string> androidDeviceWatchCTS;

        /// <summary>
        /// Recreated for each search round, because a completed TaskCompletionSource cannot be
        /// reset. It completes with the device from OnDeviceAdded, with a device or null from
        /// OnEnumerationCompleted, or is cancelled by either token. It runs continuations
        /// asynchronously so the search loop does not resume inside a watcher event callback.
        /// </summary>
        private TaskCompletionSource<DiscoveredDevice> deviceWatcherCompeleteCTS;

        /// <summary>
        /// This class only ever cancels it and never sets a result, so it serves as a cancel signal
        /// that is raced against ConnectToDevice.
        /// </summary>
        private TaskCompletionSource<(HostName remoteHost, HostName localhost)> deviceWatcherConnectDeviceCTS;

        /// <summary>
        /// Set true by the constructor, SetCanStartForIos, FromIdTimeoutCompelet and the search or
        /// connect end paths, false at the start of GetAndroidIp, and set to its argument by
        /// StopWifDirect.
        /// </summary>
        private bool canWFDForConnect = false;

        /// <summary>
        /// Android  是否已经发送了广播
        /// </summary>
        private bool startAdvertiseForAndroid = false;

        /// <summary>
        /// 接收到蓝牙配对请求时启动wifi广播服务
        /// </summary>
        public bool ReceiveBLEMAC { get; private set; } = false;

        /// <summary>
        /// Starts unsignaled, so the guard loop blocks until ReceiveBLEMAc or
        /// StartPauseGuard(false) sets it.
        /// </summary>
        ManualResetEventSlim manualResetEventSlim = new ManualResetEventSlim(false);

        /// <summary>
        /// Assigned when a search starts; this class does not read it back.
        /// </summary>
        private DateTime searchStartTime;

       

        /// <summary>
        /// 初始化启动一个线程尝试启动 wifi direct
        /// </summary>
        /// <param name="deviceType"></param>
        public WiFiDirectDispatcherService(DeviceType deviceType)
        {
            // 安卓
            deviceWatcherService = new DeviceWatcherService();
            // The watcher callbacks feed discoveredDevices and complete deviceWatcherCompeleteCTS
            // while a search round runs.
            deviceWatcherService.OnDeviceAdded += OnDeviceAdded;
            deviceWatcherService.OnDeviceRemoved += OnDeviceRemoved;
            deviceWatcherService.OnDeviceUpdated += OnDeviceUpdated;
            deviceWatcherService.OnEnumerationCompleted += OnEnumerationCompleted;
            deviceWatcherService.OnStopped += OnStopped;
            // The service's FromId connect timeout re-enables connecting and notifies listeners
            // through AndroidFromIdTimeoutCompleted.
            deviceWatcherService.FromIdConnectTimeoutComplete += FromIdTimeoutCompelet;

            // ios
            wiFiDirectAdvertisementService = new WiFiDirectAdvertisementService();
            // These advertisement callbacks only log.
            wiFiDirectAdvertisementService.OnDevicePair += OnDevicePair;
            wiFiDirectAdvertisementService.OnAdvertisePublishStatusChanged += OnAdvertisePublishStatusChanged;
            wiFiDirectAdvertisementService.OnDeviceConnectionStatusChanged += OnDeviceConnectionStatusChanged;
            // Starting with the gate open lets the first GetAndroidIp or StartWiFiDirectForConnect
            // go ahead.
            canWFDForConnect = true;

            CurrentDeviceType = deviceType;

            // The guard loop runs on a dedicated background thread for the life of the process and
            // never exits; it blocks on manualResetEventSlim, so StartPauseGuard(true) parks it and
            // ReceiveBLEMAc or StartPauseGuard(false) wakes it. Being a background thread, it
            // does not keep the process alive at exit.
            Thread thread = new Thread(new ThreadStart(async () =>
            {
                while (true)
                {
                    // Once manualResetEventSlim is reset, the loop stops here at the start of its
                    // next pass; the pass already under way runs to the end.
                    this.manualResetEventSlim.Wait();
                    // While no BLE MAC has been received, the loop polls every 2 seconds instead
                    // of checking the hotspot.
                    if (!this.ReceiveBLEMAC)
                    {
                        Thread.Sleep(2000);
                        continue;
                    }

                    // None and IOS take the iOS check; every other type, iPad included, takes the
                    // Android check in this loop.
                    if (CurrentDeviceType == DeviceType.None || CurrentDeviceType == DeviceType.IOS)
                    {
                        await this.GuardiOSWiFiDirect();
                    }
                    else
                    {
                        // GuardAndroidWiFiDirect is async void and not awaited, so the 2-second
                        // sleep starts while its hotspot check may still be pending.
                        this.GuardAndroidWiFiDirect();
                    }

                    Thread.Sleep(2000);
                }
            }));
            thread.IsBackground = true;
            thread.Start();
        }

        #region 供外部 IOS 客户端调用

        #region 蓝牙接收到 MAC

        /// <summary>
        /// 接收到蓝牙 Mac
        /// </summary>
        public void ReceiveBLEMAc()
        {
            // The flag is set before the event so the woken loop sees ReceiveBLEMAC as true on its
            // first pass.
            this.ReceiveBLEMAC = true;
            this.manualResetEventSlim.Set();
        }

        #endregion

        public void StartPauseGuard(bool pause)
        {
            // Until a BLE MAC has been received, pause and resume requests are ignored, so an
            // early resume cannot start the loop.
            if (!this.ReceiveBLEMAC)
            {
                return;
            }

            if (!pause)
            {
                this.manualResetEventSlim.Set();
            }
            else
            {
                this.manualResetEventSlim.Reset();
            }
        }

        #region 切换使用设备 IOS，安卓

        /// <summary>
        /// Re-runs NeedStartWifiDirect with the stored Wi-Fi Direct type before CurrentDeviceType
        /// changes, so the check uses the old device type. needUpdate is true only when the type
        /// differs; for example, switching from IOS to Android runs the iOS checks with needUpdate
        /// true and then stores Android.
        /// </summary>
        public async Task StartGuard(DeviceType devType)
        {
            var needStartBroadcast = false;
            if (devType != CurrentDeviceType)
            {
                needStartBroadcast = true;
            }

            await NeedStartWifiDirect(currentWiFiDirectType, !(devType == CurrentDeviceType));

            CurrentDeviceType = devType;
        }


        #endregion

        #region 停止 安卓的 p2p 连接

        public async Task StopAndroidConnect(bool closeSystemHotspot)
        {
            // The connection is stopped before the watcher so no new discovery feeds a connect
            // that is being torn down.
            await deviceWatcherService.StopConnectDevice();
            deviceWatcherService.StopWatcher();
            // The async lambda's Task is returned by Dispatcher.Invoke and awaited, so the method
            // continues only after the logging on the UI thread has finished.
            await Application.Current.Dispatcher.Invoke(async () =>
            {
                LogHelper.Info("开始停止 P2P 设备连接");
                LogHelper.Info("停止 P2P 设备连接完毕");
            });

            // The hotspot advertisement is stopped only on request; otherwise it keeps running
            // after the Android link is dropped.
            if (closeSystemHotspot)
                await wiFiDirectAdvertisementService.StopAdvertise();
        }

        #endregion

        #endregion

        #region 启动热点

        /// <summary>
        /// 启动ios广播
        /// </summary>
        private async Task GuardiOSWiFiDirect()
        {
            // Without both credentials the hotspot cannot be compared, so this reports
            // NotHaveSystemHotspot and skips the system check.
            if (string.IsNullOrWhiteSpace(this.ssid) || string.IsNullOrWhiteSpace(this.password))
            {
                this.WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.NotHaveSystemHotspot, true);
                return;
            }

            var needUpdate = true;
            var upResult = NetworkInterfaceService.HaveWiFiDirect();
            // A failed check raises CantStart but does not return, so one of the Result branches
            // below may raise a second status in the same pass.
            if (!upResult.Success)
            {
                WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CantStart, needUpdate);
            }

            if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveButCantUse)
            {
                WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanNotUse, needUpdate);
            }
            else if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveCanUse)
            {
                // The bool from WiFiDirectUCanuse for the stored credentials alone decides between
                // CanUse and CanNotUse.
                var mywifi = await this.wiFiDirectAdvertisementService.WiFiDirectUCanuse(this.ssid, this.password);
                if (mywifi)
                {
                    WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanUse, needUpdate);
                }
                else
                {
                    WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanNotUse, needUpdate);
                }
            }
            else if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.NotHave)
            {
                WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.NotHaveSystemHotspot, needUpdate);
            }
        }

        private async void GuardAndroidWiFiDirect()
        {
            // Skipped while an Android lookup has canWFDForConnect cleared, so the guard does not
            // report hotspot state in the middle of a P2P search.
            if (canWFDForConnect)
            {
                var wifidirectUp = NetworkInterfaceService.HaveWiFiDirect();
                if (!wifidirectUp.Success)
                {
                    WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.StartedByOther, true);
                }

                // A usable hotspot is reported as StartedByOther whichever way WiFiDirectUCanuse
                // answers; only NotHave reports Started.
                if (wifidirectUp.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveCanUse)
                {
                    var wfdResult = await this.wiFiDirectAdvertisementService.WiFiDirectUCanuse(this.ssid, this.password);
                    if (wfdResult)
                    {
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.StartedByOther, true);
                    }
                    else
                    {
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.StartedByOther, true);
                    }
                }
                else if (wifidirectUp.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveButCantUse)
                {
                    WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanNotUse, true);
                }
                else if (wifidirectUp.Result == NetworkInterfaceService.WiFiDirectCheckResult.NotHave)
                {
                    WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.Started, true);
                }
            }
            else
            {
            }
        }

        #endregion

        #region Guard 第一次点击连接，会调用此方法

        /// <summary>
        /// 第一次点击连接时，会调用
        /// </summary>
        public void SetCanStartForIos()
        {
            // Sets ReceiveBLEMAC without signaling the event, so the guard loop starts only once
            // the event is set elsewhere.
            this.ReceiveBLEMAC = true;
            this.canWFDForConnect = true;
        }

        public void SetCanStartForIos(string ssid, string password)
        {
            // Existing credentials are kept if either one is non-blank; new values are taken only
            // when both are blank.
            if (string.IsNullOrWhiteSpace(this.ssid) && string.IsNullOrWhiteSpace(this.password))
            {
                this.ssid = ssid;
                this.password = password;
            }

            this.canWFDForConnect = true;
        }

        #endregion

        #region 获取安卓的 p2p 地址  FromIdAsync

        private void FromIdTimeoutCompelet()
        {
            LogHelper.Info("安卓 DeviceWatcher FromIdAsync 超时等待完成");
            // Re-opening the gate lets a new GetAndroidIp or StartWiFiDirectForConnect start after
            // the timed-out FromId attempt.
            canWFDForConnect = true;
            AndroidFromIdTimeoutCompleted?.Invoke(true);
        }

        /// <summary>
        /// 查找安卓设备并获取其 p2p 地址
        /// </summary>
        public async Task<BizResult<WiFiDirectFromIdInfo>> GetAndroidIp(string devName, string macAddress, CancellationToken deviceToken, CancellationToken timeoutToken)
        {
            // Looks up an Android device by name and returns its P2P addresses, or a failure code:
            // 4 when another lookup holds the gate, 9 when the PC side cancels during the search,
            // 11 when restarting the hotspot after a failed search fails, otherwise the code from
            // StartDeviceWatcherForAndroid. For codes 0, 2, 3, 4 and 10 it re-opens the gate and
            // restarts the hotspot before returning; codes 6 and 7 come back without that restart.
            try
            {
                try
                {
                    if (!canWFDForConnect)
                    {
                        LogHelper.Info("判断当前不能进行安卓直连");
                        LogHelper.Info("等待安卓设备 FromIdAsync 过程中，安卓设备" + devName + "选择连接");
                        return BizResult.BuildFailure<WiFiDirectFromIdInfo>("等待安卓连接超时", 4);
                    }

                    // Clearing the gate before any await keeps a second lookup and the guard's
                    // Android check out while this one runs; the hotspot advertisement is stopped
                    // first so the P2P search runs without it.
                    canWFDForConnect = false;
                    await wiFiDirectAdvertisementService.StopAdvertise();
                    currentSearchAndroidName = devName;
                    currentSearchDeviceMacAddress = macAddress;
                    // Asynchronous continuations keep the cancel callback from running
                    // GetAndroidIp's continuation inline on the canceling thread.
                    androidDeviceWatchCTS = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                    AppService.Instance.TraceWriteline("取消 ID:" + deviceToken.GetHashCode().ToString());

                    // 注册 PC 端主动取消连接
                    var cancelRegis = deviceToken.Register(() =>
                    {
                        AppService.Instance.TraceWriteline("取消了 取消 ID:" + deviceToken.GetHashCode().ToString());
                        LogHelper.Info("安卓直连触发了PC端主动取消连接");
                        androidDeviceWatchCTS?.TrySetCanceled();
                    });

                    var watchTask = StartDeviceWatcherForAndroid(deviceToken, timeoutToken);
                    // Whichever finishes first wins: the search result or the PC-side
                    // cancellation, which leads to code 9 and leaves canWFDForConnect as it
                    // stands.
                    var finalTask = await Task.WhenAny(watchTask, androidDeviceWatchCTS.Task);
                    if (finalTask == androidDeviceWatchCTS.Task)
                    {
                        return BizResult.BuildFailure<WiFiDirectFromIdInfo>("取消连接", 9);
                    }

                    // watchTask has already completed here, so reading Result does not block.
                    var watchResult = watchTask.Result;
                    if (!watchResult.Success)
                    {
                        cancelRegis.Unregister();
                        // Example: a search that finds no device returns code 0, so the gate is
                        // re-opened and the hotspot restarted; if that restart fails, code 11
                        // replaces the original result.
                        if (watchResult.Code == 0 || watchResult.Code == 3 || watchResult.Code == 2 || watchResult.Code == 4 || watchResult.Code == 10)
                        {
                            canWFDForConnect = true;
                            var hotspotResult = await StartWiFiDirectForConnect(this.ssid, this.password, true);
                            if (!hotspotResult.Success)
                            {
                                return BizResult.BuildFailure<WiFiDirectFromIdInfo>("开启热点失败", 11);
                            }
                        }
                    }

                    return watchResult;
                }
                catch (TaskCanceledException exp)
                {
                    // A cancellation tries to bring the hotspot back before the exception is
                    // passed on.
                    await StartWiFiDirectForConnect(this.ssid, this.password, false);
                    throw exp;
                }
                catch (Exception exp)
                {
                    // Any other exception stops the watcher before it is passed on.
                    deviceWatcherService.StopWatcher();
                    throw exp;
                }
            }
            finally
            {
                // Cleared on every exit so a later cancel callback finds null and does nothing.
                androidDeviceWatchCTS = null;
            }
        }

        /// <summary>
        /// Runs in two phases. First DeviceWatcherForAndroid finds the device, with the timeout
        /// token cancelling the round's wait; then ConnectToDevice runs, raced against a cancel
        /// signal from either token. Codes: 10 no name, 0 not found, 2 timeout or cancelled search,
        /// 6 PC-side cancel during connect, 3 connect error, 7 other connect exception, or the code
        /// from the connect result.
        /// </summary>
        private async Task<BizResult<WiFiDirectFromIdInfo>> StartDeviceWatcherForAndroid(CancellationToken deviceToken, CancellationToken timeouttoken)
        {
            if (string.IsNullOrWhiteSpace(this.currentSearchAndroidName))
            {
                return BizResult.BuildFailure<WiFiDirectFromIdInfo>("设备名称为空", 10);
            }

            CancellationTokenRegistration cancelTokenRegis = timeouttoken.Register(() =>
            {
                // The second search round has no delay of its own, so this timeout registration is
                // what ends it when the device never shows up.
                deviceWatcherCompeleteCTS?.TrySetCanceled();
            });

            try
            {
                var discoveredDevice = await DeviceWatcherForAndroid(deviceToken, timeouttoken);
                // Null means both rounds ended without a match, or the search stopped on an
                // exception.
                if (discoveredDevice == null)
                {
                    canWFDForConnect = true;
                    LogHelper.Error($"查找 2 轮后，没有找到设备：{currentSearchAndroidName} ");
                    return BizResult.BuildFailure<WiFiDirectFromIdInfo>($"查找 2 轮后，没有找到设备：{currentSearchAndroidName} ", 0);
                }

                var needUnRegister = true;

                // The search-phase registration is removed and the field cleared before the
                // connect-phase registration replaces it, so a late timeout cannot cancel a
                // finished search.
                cancelTokenRegis.Unregister();
                deviceWatcherCompeleteCTS = null;
                try
                {
                    // 注册超时
                    cancelTokenRegis = timeouttoken.Register(() =>
                    {
                        AppService.Instance.TraceWriteline("安卓设备 p2p 连接触发超时");
                        LogHelper.Info("安卓设备 p2p 连接触发超时");
                        deviceWatcherConnectDeviceCTS?.TrySetCanceled();
                    });

                    deviceWatcherConnectDeviceCTS = new TaskCompletionSource<(HostName remoteHost, HostName localhost)>();
                    LogHelper.Info("安卓 DeviceWatcher 查找到设备：" + currentSearchAndroidName);
                    var connecTask = deviceWatcherService.ConnectToDevice(discoveredDevice, deviceToken);
                    var isRefuse = false; // 判断连接中取消是否为拒绝连接
                    // This registration is never disposed; when the PC side cancels during connect
                    // it sets isRefuse and ends the connect wait, and the timeout path below uses
                    // that to return code 6 instead of 2.
                    deviceToken.Register(() =>
                    {
                        // isRefuse marks that the cancel came from the PC-side token rather than
                        // the timeout, which turns the result into code 6 instead of 2.
                        isRefuse = true;
                        deviceWatcherConnectDeviceCTS?.TrySetCanceled();
                    });

                    // ConnectToDevice finishing first gives its result; the cancel signal
                    // finishing first means a timeout or PC-side cancel.
                    var finalTask = await Task.WhenAny(connecTask, deviceWatcherConnectDeviceCTS.Task);
                    if (finalTask == connecTask)
                    {
                        try
                        {
                            // connecTask has completed, so Result does not block; a faulted task
                            // throws AggregateException here, which maps to code 3.
                            var fromIdResult = connecTask.Result;
                            // 重设为 true
                            canWFDForConnect = true;
                            deviceWatcherConnectDeviceCTS = null;
                            if (fromIdResult.Success)
                            {
                                Trace.WriteLine($"获取到安卓设备的 IP:{fromIdResult.Result.RemoteIPAddress},本地 IP：{fromIdResult.Result.LocalIPAddress}");
                                return BizResult.BuildSuccess(fromIdResult.Result, 0);
                            }
                            return BizResult.BuildFailure<WiFiDirectFromIdInfo>(fromIdResult.Message, fromIdResult.Code);
                        }
                        catch (COMException exp)
                        {
                            return BizResult.BuildFailure<WiFiDirectFromIdInfo>("", 3);
                        }
                        catch (AggregateException exp)
                        {
                            return BizResult.BuildFailure<WiFiDirectFromIdInfo>("", 3);
                        }
                        catch (Exception exp)
                        {
                            return BizResult.BuildFailure<WiFiDirectFromIdInfo>(exp.Message, 7);
                        }
                        finally { }
                    }
                    else
                    {
                        // Only cancellation is ever applied to this source, so anything other than
                        // Canceled falls back to code 3.
                        if (deviceWatcherConnectDeviceCTS.Task.Status == TaskStatus.Canceled)
                        {
                            if (isRefuse == true)
                            {
                                LogHelper.Info("StartDeviceWatcherForAndroid，连接到设备" + currentSearchAndroidName + "超时");
                                return BizResult.BuildFailure<WiFiDirectFromIdInfo>("查找设备：" + currentSearchAndroidName, 6);
                            }
                            else
                            {
                                LogHelper.Info("StartDeviceWatcherForAndroid，连接到设备" + currentSearchAndroidName + "超时");
                                return BizResult.BuildFailure<WiFiDirectFromIdInfo>("查找设备：" + currentSearchAndroidName, 2);
                            }
                        }
                        else
                        {
                            return BizResult.BuildFailure<WiFiDirectFromIdInfo>("查找设备：" + currentSearchAndroidName, 3);
                        }
                    }
                }
                catch (TaskCanceledException exp)
                {
                    // A cancellation thrown during the connect phase is reported as a timeout,
                    // code 2.
                    return BizResult.BuildFailure<WiFiDirectFromIdInfo>("查找设备：" + currentSearchAndroidName, 2);
                }
            }
            catch
            {
                // Any exception from the search phase is also reported as code 2.
                return BizResult.BuildFailure<WiFiDirectFromIdInfo>("查找设备：" + currentSearchAndroidName, 2);
            }
            finally
            {
                // Disposes whichever registration is current: the search-phase one, or the
                // connect-phase one once the search found a device.
                cancelTokenRegis.Dispose();
            }
        }

        #endregion

        #region 查找设备

        /// <summary>
        /// 查找并绑定设备
        /// </summary>
        private async Task<DiscoveredDevice> DeviceWatcherForAndroid(CancellationToken deviceToken, CancellationToken timeouttoken)
        {
            // 注册取消连接
            deviceToken.Register(() =>
            {
                // PC-side cancellation ends the current round's wait by cancelling its completion
                // source.
                deviceWatcherCompeleteCTS?.TrySetCanceled();
            });

            // Searches in at most two rounds. Round one starts the watcher and waits up to 5
            // seconds; a device ends the search, while a timeout or a null result from enumeration
            // moves on. Round two restarts the watcher and waits with no delay of its own until a
            // device appears, enumeration completes with null, or a token cancels. Example: a
            // device that appears after 7 seconds misses round one's 5-second window and is
            // returned from round two.
            DiscoveredDevice discoveredDevice = null;
            Trace.WriteLine("StartDeviceWatcherForAndroid 开始查找:" + currentSearchAndroidName);
            LogHelper.Info("StartDeviceWatcherForAndroid 开始查找:" + currentSearchAndroidName);
            searchLoop = 1;
            searchStartTime = DateTime.Now;
            for (int i = 0; i < 2; i++)
            {
                // Clearing keeps OnEnumerationCompleted from matching a device left over from the
                // previous round.
                discoveredDevices.Clear();
                deviceWatcherCompeleteCTS = new TaskCompletionSource<DiscoveredDevice>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (i == 0)
                {
                    try
                    {
                        // The finally block stops the watcher after each round, so round two
                        // starts a fresh enumeration.
                        deviceWatcherService.StartWatcher();

                        var watchTask = await Task.WhenAny(deviceWatcherCompeleteCTS.Task, Task.Delay(5 * 1000));
                        if (watchTask == deviceWatcherCompeleteCTS.Task)
                        {
                            discoveredDevice = await deviceWatcherCompeleteCTS.Task;
                            deviceWatcherCompeleteCTS = null;
                            if (discoveredDevice != null)
                            {
                                break;
                            }
                        }
                        else
                        {
                            AppService.Instance.TraceWriteline("查找设备超时:" + currentSearchAndroidName);
                            continue;
                        }
                    }
                    catch (Exception exp)
                    {
                        // Any exception in round one, a cancellation included, re-opens the gate
                        // and ends the search with no device.
                        canWFDForConnect = true;
                        LogHelper.Error("查找设备" + currentSearchAndroidName + " 时，任务取消");
                        break;
                    }
                    finally
                    {
                        deviceWatcherService.StopWatcher();
                    }

                    // Reached when round one completed with null, meaning enumeration finished
                    // without a match, so a second round follows.
                    continue;
                }

                deviceWatcherService.StartWatcher();
                try
                {
                    AppService.Instance.TraceWriteline("开始第二轮查找");
                    // Waits without a local timeout; cancellation of the source by either token
                    // surfaces here as TaskCanceledException.
                    discoveredDevice = await deviceWatcherCompeleteCTS.Task;
                    deviceWatcherCompeleteCTS = null;
                    if (discoveredDevice != null)
                    {
                        break;
                    }
                }
                catch (TaskCanceledException exp)
                {
                    // A cancelled second round re-opens the gate and returns the device as null.
                    canWFDForConnect = true;
                    LogHelper.Error("查找设备" + currentSearchAndroidName + " 超时");
                    break;
                }
                finally
                {
                    deviceWatcherService.StopWatcher();
                }
            }

            return discoveredDevice;
        }

        private void OnDeviceAdded(DiscoveredDevice discoveredDevice)
        {
            try
            {
                LogHelper.Info("安卓 DeviceWatcher 获取到:" + discoveredDevice.DeviceInfo.Name);
                Trace.Write("安卓 DeviceWatcher 获取到:" + discoveredDevice.DeviceInfo.Name);
                // Every device is kept, not just the target, so OnEnumerationCompleted can scan
                // the full list later.
                discoveredDevices.Add(discoveredDevice);
                if (discoveredDevice.DeviceInfo.Name == currentSearchAndroidName)
                {

                    Trace.Write($"Android DeviceWatcher 找到设备:{currentSearchAndroidName} 的设备.当前查找次数为：{searchLoop}");
                    LogHelper.Info($"Android DeviceWatcher 找到设备:{currentSearchAndroidName} 的设备.当前查找次数为：{searchLoop}");

                    // When no search round is active the field is null, and the resulting
                    // exception lands in the catch below.
                    this.deviceWatcherCompeleteCTS.TrySetResult(discoveredDevice);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Error("安卓 DeviceWatcher OnDeviceAdded 发生异常，Message:" + exp.Message + ",StackTrace:" + exp.StackTrace);
            }
        }

        private void OnDeviceRemoved(Windows.Devices.Enumeration.DeviceInformationUpdate deviceInformationUpdate)
        {
            try
            {
                foreach (var device in discoveredDevices)
                {
                    if (device.DeviceInfo.Id == deviceInformationUpdate.Id)
                    {
                        // The loop breaks right after Remove, because continuing to enumerate a
                        // modified collection would throw.
                        discoveredDevices.Remove(device);
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.Error("安卓 DeviceWatcher OnDeviceRemoved 发生异常，Message:" + exp.Message + ",StackTrace:" + exp.StackTrace);
            }
        }

        private void OnDeviceUpdated(Windows.Devices.Enumeration.DeviceInformationUpdate deviceInformationUpdate)
        {
        }

        private void OnEnumerationCompleted()
        {
            // Runs on the thread pool and takes the first device in discoveredDevices whose name
            // matches; TrySetResult does nothing if OnDeviceAdded already completed the round.
            Task.Run(() =>
            {
                Trace.WriteLine("Android DeviceWatcher 设备枚举完成  查找设备:" + currentSearchAndroidName + " ");
                LogHelper.Info("Android DeviceWatcher 设备枚举完成  查找设备:" + currentSearchAndroidName + " ");
                foreach (var device in this.discoveredDevices)
                {
                    if (device.DeviceInfo.Name == this.currentSearchAndroidName)
                    {
                        Trace.WriteLine("Android DeviceWatcher 找到设备:" + currentSearchAndroidName);
                        LogHelper.Info("Android DeviceWatcher 找到设备:" + currentSearchAndroidName + " ");
                        deviceWatcherCompeleteCTS?.TrySetResult(device);
                        return;
                    }
                }

                Trace.WriteLine("Android DeviceWatcher 设备枚举完成  没有找到设备:" + currentSearchAndroidName + " ");
                LogHelper.Info("Android DeviceWatcher 设备枚举完成  没有找到设备:" + currentSearchAndroidName + " ");
                // A null result tells DeviceWatcherForAndroid that this round's enumeration
                // finished with no match.
                deviceWatcherCompeleteCTS?.TrySetResult(null);
            });
        }

        private void OnStopped()
        {
        }

        #endregion

        #region wifi direct advertisement 

        private void OnDevicePair(EndpointPair endpointPair, string deviceId)
        {
            LogHelper.Info("OnDevicePair");
        }

        private void OnAdvertisePublishStatusChanged(Windows.Devices.WiFiDirect.WiFiDirectAdvertisementPublisherStatus status, Windows.Devices.WiFiDirect.WiFiDirectError wiFiDirectError)
        {
            LogHelper.Info("OnAdvertisePublishStatusChanged");
        }

        private void OnDeviceConnectionStatusChanged(string deviceId, string ip)
        {
            try
            {
                string msg = "设备断开连接, IPAddress:   " + ip + ",       DeviceId:     " + deviceId;
            }
            catch (Exception exp)
            {

            }
        }

        #endregion

        #region 启动或者停止热点

        /// <summary>
        /// 是否启动 WiFi
        /// 如果返回值为 true，则需要启动 WiFi
        /// </summary>
        public async Task<BizResult<bool>> NeedStartWifiDirect(WiFiDirectType wiFiDirect = WiFiDirectType.System, bool needUpdate = true)
        {
            // Result says whether the caller must start the system hotspot; Code sorts the
            // outcome: 3 no internet or no WLAN adapter, 2 check failed or another hotspot runs on
            // Android, 1 Android needing or already having advertising, 0 otherwise. Apple types
            // and None use the iOS branch; all others use the Android branch.
            try
            {
                /*
                 * 没有联网
                 */
                if (!this.IsConnectedToInternet())
                {
                    LogHelper.Info("NeedStartWifiDirect IsConnectedToInternet，return false");
                    WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.IntnetNotConnect, needUpdate);
                    // Example: with no internet this raises IntnetNotConnect and returns false
                    // with code 3, so no hotspot start is attempted.
                    return BizResult.BuildSuccess(false, 3);
                }

                /*
                 * 没有无线网卡
                 */
                if (!NetworkInterfaceService.WiFiStatus.WlanInterface)
                {
                    LogHelper.Info("检查网卡是否可用");
                    // No status is raised for a missing WLAN adapter.
                    return BizResult.BuildSuccess(false, 3);
                }

                // Apple devices, and None as in the guard loop, take the iOS checks.
                if (CurrentDeviceType == DeviceType.None || CurrentDeviceType == DeviceType.IOS || CurrentDeviceType == DeviceType.iPad)
                {
                    LogHelper.Info("iOS 模式下判断 wfd 状态");
                    var upResult = NetworkInterfaceService.HaveWiFiDirect();
                    if (!upResult.Success)
                    {
                        LogHelper.Info("状态为 false");
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CantStart, needUpdate);
                        return BizResult.BuildSuccess(false, 2);
                    }

                    if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveButCantUse)
                    {
                        LogHelper.Info("状态为 HaveButCantUse");
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanNotUse, needUpdate);
                        return BizResult.BuildSuccess(false, 0);
                    }
                    else if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveCanUse)
                    {
                        LogHelper.Info("状态为 HaveCanUse");
                        var mywifi = await this.wiFiDirectAdvertisementService.WiFiDirectUCanuse(this.ssid, this.password);
                        if (mywifi)
                        {
                            LogHelper.Info("状态为 IsMyWifi");
                            WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanUse, needUpdate);
                            return BizResult.BuildSuccess(false, 0);
                        }
                        else
                        {
                            WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanNotUse, needUpdate);
                            return BizResult.BuildSuccess(false, 0);
                        }
                    }
                    else if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.NotHave)
                    {
                        LogHelper.Info("状态为 NotHave");
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.NotHaveSystemHotspot, needUpdate);
                        // Only NotHave asks for a start in the iOS branch; an existing hotspot,
                        // usable or not, returns false.
                        return BizResult.BuildSuccess(true, 0);
                    }
                }
                else
                {
                    LogHelper.Info("安卓模式下，检测是否有 wifidirect");
                    var upResult = NetworkInterfaceService.HaveWiFiDirect();
                    if (!upResult.Success)
                    {
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CantStart, needUpdate);
                        return BizResult.BuildSuccess(false, 2);
                    }

                    /*
                     * 如果安卓 wifi direct 启动过，则重新启动安卓广播
                     */
                    if (wiFiDirect == WiFiDirectType.Advertisement)
                    {
                        LogHelper.Info("安卓模式下，进入 wiFiDirect == WiFiDirectType.Advertisement");
                        // A previous advertisement start reports Started and returns false before
                        // the hotspot state is looked at.
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.Started, needUpdate);
                        return BizResult.BuildSuccess(false, 1);
                    }

                    if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.NotHave)
                    {
                        LogHelper.Info("安卓模式下，upResult.Result == WiFiDirectCheckResult.NotHave");
                        // Unlike the iOS branch, a missing hotspot raises no status here.
                        return BizResult.BuildSuccess(true, 1);
                    }
                    else
                    {
                        if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveCanUse)
                        {
                            var mywifi = await this.wiFiDirectAdvertisementService.WiFiDirectUCanuse(this.ssid, this.password);
                            if (mywifi)
                            {
                                WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanUse, needUpdate);
                                return BizResult.BuildSuccess(false, 0);
                            }

                            LogHelper.Info("安卓模式下，upResult.Result == WiFiDirectCheckResult.HaveCanUs");
                            // A usable hotspot that fails WiFiDirectUCanuse for the stored
                            // credentials is treated as started by another app, code 2.
                            WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.StartedByOther, needUpdate);
                            return BizResult.BuildSuccess(false, 2);
                        }
                    }
                }


                // Reached by the Android HaveButCantUse case and any other unmatched result, with
                // no status raised.
                return BizResult.BuildSuccess(false, 0);
            }
            catch (Exception exp)
            {
                LogHelper.Info("NeedStartWifiDirect，发生异常，Message:" + exp.Message + ",Stacktrace:" + exp.StackTrace);
                // Exceptions are logged and reported as success with false, so callers see them as
                // "no start needed".
                return BizResult.BuildSuccess(false, 0);
            }
        }

        /// <summary>
        /// 手动启动热点，扫码广播
        /// </summary>
        public async Task<BizResult<SystemWiFiInfo>> StartWiFiDirectForConnect(string ssid, string password, bool startForConnect = false)
        {
            try
            {
                // StartHotspot below gets the parameters, not these fields, so the hotspot can
                // start with values other than the stored ones.
                if (string.IsNullOrWhiteSpace(this.ssid) && string.IsNullOrWhiteSpace(this.password))
                {
                    this.ssid = ssid;
                    this.password = password;
                }

                // Refused with code 0 while an Android lookup holds the gate.
                if (!canWFDForConnect)
                {
                    return BizResult.BuildFailure<SystemWiFiInfo>($"此时不能启动系统热点,canWFDForConnect:{canWFDForConnect}", 0);
                }
                // The P2P connection and watcher are stopped on the UI dispatcher before the
                // hotspot starts.
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    await deviceWatcherService.StopConnectDevice();
                    deviceWatcherService.StopWatcher();
                });

                LogHelper.Info("StartWiFiDirectForConnect begin");
                var res = await StartHotspot(ssid, password);
                LogHelper.Info("StartWiFiDirectForConnect Result:" + res.Result.SSID);
                LogHelper.Info("StartWiFiDirectForConnect end");
                await Task.Delay(0);
                /*
                * 然后再检查 wifi direct 是否开启
                */
                var needStart = await this.NeedStartWifiDirect(this.currentWiFiDirectType, false);
                // Example: if NeedStartWifiDirect still says a start is needed, such as NotHave
                // right after StartHotspot, the start counts as failed and the gate is re-opened.
                if (needStart.Result)
                {
                    canWFDForConnect = true;
                    System.Diagnostics.Trace.WriteLine("检查wifidirect 返回结果 false");
                    return BizResult.BuildFailure<SystemWiFiInfo>("启动系统热点后，检查热点结果为 False", 0);
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("检查wifidirect 返回结果 true");
                    return res;
                }
            }
            catch (Exception exp)
            {
                System.Diagnostics.Trace.WriteLine("异常处理返回结果");
                LogHelper.Info("StartWiFiDirectForIOS 发生异常,Message：" + exp.Message + ",StackTrace:" + exp.StackTrace);
                // Exceptions return a failure with code 0 and the message and stack trace.
                return BizResult.BuildFailure<SystemWiFiInfo>("StartWiFiDirectForIOS 发生异常,Message：" + exp.Message + ",StackTrace:" + exp.StackTrace, 0);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 启动热点
        /// </summary>
        /// <param name="myssid"></param>
        /// <param name="myPassword"></param>
        /// <returns></returns>
        private async Task<BizResult<SystemWiFiInfo>> StartHotspot(string myssid, string myPassword)
        {
            LogHelper.Info("StartWiFiDirectForIOS 启动 WiFi direct");
            var result = await this.wiFiDirectAdvertisementService.StartSystemHotspot(myssid, myPassword);
            if (result.Success)
            {
                // The type becomes System only on success, so a failed start leaves the previous
                // type.
                this.currentWiFiDirectType = WiFiDirectType.System;
            }

            return result;
        }

      
        public bool AcceptBLSocketConnect()
        {
            // Returns true only when no hotspot exists, and in that case switches
            // CurrentDeviceType to Android as a side effect.
            var upResult = NetworkInterfaceService.HaveWiFiDirect();

            if (!upResult.Success)
            {
                return false;
            }
            else
            {
                if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.NotHave)
                {
                    this.CurrentDeviceType = DeviceType.Android;
                    return true;
                }
                else if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveButCantUse)
                {
                    return false;
                }
                else if (upResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveCanUse)
                {
                    LogHelper.Info("系统中存在其他应用启动的热点");
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// 当启动蓝牙时，直接启动广播，如果广播时，需要拉热点时，则拉热点
        /// </summary>
        /// <param name="ssid"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public async Task<bool> StartWiFiDirectWhenBLEMac(string ssid, string password)
        {
            // The credentials are always overwritten here, unlike the other setters, which keep an
            // existing pair.
            this.ssid = ssid;
            this.password = password;
            // For Apple types, true means no hotspot exists yet or an existing one passes
            // WiFiDirectUCanuse for these credentials.
            if (this.CurrentDeviceType == DeviceType.IOS || this.CurrentDeviceType == DeviceType.iPad)
            {
                var alreadyHaveWFD = false;
                var wiFiDirectCheckResult = NetworkInterfaceService.HaveWiFiDirect();
                if (!wiFiDirectCheckResult.Success)
                {
                    return false;
                }
                if (wiFiDirectCheckResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.NotHave)
                {
                    return true;
                }
                if (wiFiDirectCheckResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveCanUse)
                {

                    var mywifi = await this.wiFiDirectAdvertisementService.WiFiDirectUCanuse(ssid, password);
                    if (mywifi)
                    {
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanUse, true);
                        return true;
                    }
                    else
                    {
                        WiFiDirectStatusChanged?.Invoke(WiFiDirectStatus.CanNotUse, true);
                        return false;
                    }
                }
                if (wiFiDirectCheckResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.HaveButCantUse)
                {
                    return false;
                }
                return false;
            }
            else if (this.CurrentDeviceType == DeviceType.Android || this.CurrentDeviceType == DeviceType.AndroidPad)
            {
                // For Android types, true only when no hotspot exists; None and every other case
                // return false.
                var wiFiDirectCheckResult = NetworkInterfaceService.HaveWiFiDirect();
                if (!wiFiDirectCheckResult.Success)
                {
                    return false;
                }

                if (wiFiDirectCheckResult.Result == NetworkInterfaceService.WiFiDirectCheckResult.NotHave)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 停止 wifi direct
        /// </summary>
        /// <param name="canWFDforConnect"></param>
        /// <returns></returns>
        public async Task StopWifDirect(bool canWFDforConnect = false)
        {
            // All steps run on the UI dispatcher, and the awaited Task finishes only after all of
            // them. With the default argument the gate stays closed, so StartWiFiDirectForConnect
            // and GetAndroidIp refuse until something re-opens it.
            await Application.Current.Dispatcher.Invoke(async () =>
            {
                canWFDForConnect = canWFDforConnect;
                // 停止 wifi direct 
                await wiFiDirectAdvertisementService.StopAdvertise();
                await deviceWatcherService.StopConnectDevice();
                deviceWatcherService.StopWatcher();
                this.currentWiFiDirectType = WiFiDirectType.None;
            });
        }

        #endregion

        #region 检查是否联网和检查热点

        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        public bool IsConnectedToInternet()
        {
            // The connection-state flags written to description are discarded; only the bool
            // result is used.
            return InternetGetConnectedState(out int description, 0);
        }

        public async Task<SystemWiFiInfo> GetSystemWiFiInfo(string ssid, string pwd)
        {
            try
            {
                var wifiInfo = this.wiFiDirectAdvertisementService.GetSystemWiFiInfo(ssid, pwd);
                // HotsptStarted is filled from WiFiDirectUCanuse for the same credentials.
                wifiInfo.HotsptStarted = await this.wiFiDirectAdvertisementService.WiFiDirectUCanuse(ssid, pwd);
                return wifiInfo;
            }
            catch (Exception exp)
            {
                LogHelper.Error("获取系统热点信息发生异常,Message:" + exp.Message + ",Stacktrace:" + exp.StackTrace);
                // On any exception a default SystemWiFiInfo is returned instead of throwing.
                return new SystemWiFiInfo();
            }

        }

        /// <summary>
        /// 判断当前的热点可不可用
        /// </summary>
        /// <returns></returns>
        public async Task<bool> CanUseCurrentWiFiDirect()
        {
            return await this.wiFiDirectAdvertisementService.WiFiDirectUCanuse("", "");
        }

        #endregion


    }
}
