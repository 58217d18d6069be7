/*
 * Runs the Wi-Fi Direct side of Android casting: an advertisement publisher plus a DeviceWatcher
 * for association endpoints. The watcher's added, removed, updated, enumeration-completed and
 * stopped events are forwarded to the public Action properties. StartWatcher and StopWatcher pair
 * up around the _deviceWatcher field, which is non-null while watching. ConnectToDevice opens one
 * WiFiDirectDevice at a time into a static field and returns its local and remote host names, or a
 * failure result whose number tells the cause. StopConnectDevice disposes that device and waits
 * briefly for the disconnect event, and RestartNetwork cycles Wi-Fi radios and rejoins the network
 * that was connected before.
 */
using ManagedNativeWifi;
using ValvaTo.Model;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.WiFiDirect;


namespace ValvaTo.Services
{
    /// <summary>
    /// Android DeviceWatcher服务
    /// </summary>
    public class DeviceWatcherService
    {
        /// <summary>
        /// 安卓P2P 发布者，通过这个publisher 搜索安卓设备
        /// </summary>
        private WiFiDirectAdvertisementPublisher _publisher = new WiFiDirectAdvertisementPublisher();

        /// <summary>
        /// Set only by a StartWatcher that got its publisher running, and set back to null by
        /// StopWatcher. Each start builds a fresh watcher.
        /// </summary>
        private DeviceWatcher _deviceWatcher = null;

        /// <summary>
        /// 停止设备监听的任务完成任务源
        /// </summary>
        private TaskCompletionSource stopWatcherCompleteCTS = null;

        /// <summary>
        /// 停止发布者的任务完成任务源
        /// </summary>
        private TaskCompletionSource publishStopCompleteCTS = null;

        /// <summary>
        /// WifiDirect 设备
        /// </summary>
        private static WiFiDirectDevice wfdDevice;

        /// <summary>
        /// 连接结束任务源
        /// </summary>
        private TaskCompletionSource wfdDeviceDisConnectCTS = null;

        /// <summary>
        /// 标记当前FromId处于连接中（不可多次连接，可能导致COMException）
        /// </summary>
        bool isConnecting = false;

        /// <summary>
        /// 设备发现事件
        /// </summary>
        public Action<DiscoveredDevice> OnDeviceAdded
        {
            // Receives each watcher Added event, wrapped in a DiscoveredDevice.
            get; set;
        }

        /// <summary>
        /// 设备移除事件
        /// </summary>
        public Action<DeviceInformationUpdate> OnDeviceRemoved
        {
            get; set;
        }

        /// <summary>
        /// 设备更新事件
        /// </summary>
        public Action<DeviceInformationUpdate> OnDeviceUpdated
        {
            get; set;
        }

        /// <summary>
        /// 设备监听完成事件
        /// </summary>
        public Action OnEnumerationCompleted
        {
            // Raised from the watcher's EnumerationCompleted event, after the first pass over
            // devices already present.
            get; set;
        }
        /// <summary>
        /// 设备监听停止事件
        /// </summary>
        public Action OnStopped
        {
            // Raised by StopWatcher itself right after it calls Stop, not from the watcher's
            // Stopped event, and only when the watcher was running.
            get; set;
        }

        /// <summary>
        /// 连接超时处理.这个不能注释掉，前台有注册事件
        /// </summary>
        public Action FromIdConnectTimeoutComplete { get; set; }

        /// <summary>
        /// 发布广播通知安卓应用当前托管 DeviceWatcher
        /// </summary>
        /// <returns></returns>
        public async void StartWatcher()
        {
            //启动 publisher
            LogHelper.Info("开始 Android DeviceWatcher");
            System.Diagnostics.Trace.WriteLine("开始 Android DeviceWatcher");

            // The watcher being null is what marks the service as stopped, so this block runs only
            // once until StopWatcher clears it again. Because the method is async void, the caller
            // cannot await it, so a publisher that does not start is logged, not thrown.
            if (_deviceWatcher == null)
            {
                if (_publisher == null)
                {
                    _publisher = new WiFiDirectAdvertisementPublisher();
                }
                await Task.Delay(1000);
                // Start is called only when the publisher is not already Started, so repeated
                // calls leave a running advertisement alone.
                if (_publisher.Status != WiFiDirectAdvertisementPublisherStatus.Started)
                {
                    _publisher.Start();
                }
                LogHelper.Info($" _publisher 启动成功");
                System.Diagnostics.Trace.WriteLine($" _publisher 启动成功");

                // Start can return without the publisher reaching Started. Returning here leaves
                // the watcher null, so a later call will try again.
                if (_publisher.Status != WiFiDirectAdvertisementPublisherStatus.Started)
                {
                    LogHelper.Info("Failed to start advertisement.");
                    return;
                }

                // Removing before adding keeps exactly one StatusChanged subscription, even though
                // this block runs again after each StopWatcher.
                _publisher.StatusChanged -= _publisher_StatusChanged;
                _publisher.StatusChanged += _publisher_StatusChanged;

                //启动设备监听
                //创建搜索订阅者设备
                String deviceSelector = WiFiDirectDevice.GetDeviceSelector(WiFiDirectDeviceSelectorType.AssociationEndpoint);

                // The extra property asks the watcher to include the Wi-Fi Direct information
                // elements in each DeviceInformation it reports.
                _deviceWatcher = DeviceInformation.CreateWatcher(deviceSelector, new String[] { "System.Devices.WiFiDirect.InformationElements" });

                // The handlers are attached before Start so the first Added events reach
                // subscribers. StopWatcher detaches them only when it stops a running watcher.
                _deviceWatcher.Added += _deviceWatcher_Added;
                _deviceWatcher.Removed += _deviceWatcher_Removed;
                _deviceWatcher.Updated += _deviceWatcher_Updated;
                _deviceWatcher.EnumerationCompleted += _deviceWatcher_EnumerationCompleted;
                _deviceWatcher.Stopped += _deviceWatcher_Stopped;

                _deviceWatcher.Start();
            }
        }

        /// <summary>
        /// Completes publishStopCompleteCTS only if StopWatcher still holds it when the Stopped
        /// status arrives; otherwise the ?. skips it and the event is only logged.
        /// </summary>
        private void _publisher_StatusChanged(WiFiDirectAdvertisementPublisher sender, WiFiDirectAdvertisementPublisherStatusChangedEventArgs args)
        {
            if (args.Status == WiFiDirectAdvertisementPublisherStatus.Stopped)//停止发布
            {
                LogHelper.Info("安卓 DeviceWatcher Publisher 停止成功");
                publishStopCompleteCTS?.SetResult();
            }
            if (args.Status == WiFiDirectAdvertisementPublisherStatus.Started)//启动发布
            {
                LogHelper.Info("安卓 DeviceWatcher Publisher 启动成功");
            }
        }

        /// <summary>
        /// 停止发布广播通知当前不托管 DeviceWatcher
        /// </summary>
        public void StopWatcher()
        {
            if (_deviceWatcher != null)
            {
                LogHelper.Info($"停止 Android Publisher Begin");
                System.Diagnostics.Trace.WriteLine("停止 Android DeviceWatcher");
                //如果安卓还处于可连接状态，那么断开它，会有风险合理性欠缺：
                /*
                 * 事件异常
                    1.安卓应用切换到后台一段时间（5->15s）Watcher会自动关闭
                    监听的关闭，不会影响已连接设备的数据传输
                    2.手动关闭连接的安卓应用(不退出Watcher任然存活)，白屏用户操作B是取消此次连接，也算正常；
                      此时无法在次发现（无法发现被安卓APP主动断开连接设备资源必死
                    3.网络接口重启，无法重新被发现。必须把双方重连，重置。 (在网络接口重启前关闭安卓APP（不断开WiFiDirect设备断开）.进入手机后台！ 足够）解决
                */
                publishStopCompleteCTS = new TaskCompletionSource();
                // Stop is not awaited and the source is cleared on the next line, so the status
                // handler completes it only if Stopped is reported before that line runs.
                _publisher.Stop();
                publishStopCompleteCTS = null;
                LogHelper.Info($"停止 Android Publisher End");

                // DeviceWatcher.Stop is only valid on a running watcher. An already stopped or
                // aborted watcher skips straight to being dropped, with its handlers left attached.
                if (_deviceWatcher.Status == DeviceWatcherStatus.Started || _deviceWatcher.Status == DeviceWatcherStatus.EnumerationCompleted)
                {
                    stopWatcherCompleteCTS = new TaskCompletionSource();
                    LogHelper.Info($"停止 Android DeviceWatcher Begin");
                    _deviceWatcher.Stop();
                    LogHelper.Info($"停止 Android DeviceWatcher End");
                    // 添加停止事件处理
                    OnStopped?.Invoke();
                    stopWatcherCompleteCTS = null;

                    _deviceWatcher.Added -= _deviceWatcher_Added;
                    _deviceWatcher.Removed -= _deviceWatcher_Removed;
                    _deviceWatcher.Updated -= _deviceWatcher_Updated;
                    _deviceWatcher.EnumerationCompleted -= _deviceWatcher_EnumerationCompleted;
                    _deviceWatcher.Stopped -= _deviceWatcher_Stopped;
                }
                // Dropping the reference lets the next StartWatcher build a new watcher.
                _deviceWatcher = null;
            }
        }

        /// <summary>
        /// 断开p2p 连接
        /// </summary>
        /// <returns></returns>
        public async Task StopConnectDevice()
        {
            // The method returns at once when no device is open. The field is static, so this
            // closes the device for every instance.
            if (wfdDevice != null)
            {
                wfdDevice.Dispose();
                // The source exists only after an earlier ConnectToDevice got past FromIdAsync.
                // Without that there is no wait, and the device is just disposed and cleared.
                if (wfdDeviceDisConnectCTS != null)
                {
                    LogHelper.Info($"Begin P2P 触发设备断开连接时间");
                    // Waits for whichever comes first, the disconnect signal from
                    // WfdDevice_ConnectionStatusChanged or 5000 ms. In both cases the field is
                    // cleared afterwards; only the log line differs.
                    var task = await Task.WhenAny(wfdDeviceDisConnectCTS.Task, Task.Delay(5000));
                    if (task == wfdDeviceDisConnectCTS.Task)
                    {
                        LogHelper.Info("End P2P 设备断开成功");
                    }
                    else
                    {
                        LogHelper.Info("End P2P 设备断开超时");
                    }
                }
                wfdDevice?.Dispose();
                wfdDevice = null;
            }
        }

        /// <summary>
        /// 连接到p2p设备 WifiDirect协议
        /// </summary>
        /// <param name="discoveredDevice"></param>
        /// <returns></returns>
        public async Task<BizResult<WiFiDirectFromIdInfo>> ConnectToDevice(DiscoveredDevice discoveredDevice, CancellationToken timeoutToken)
        {
            // Set only by the call that takes the busy flag. The finally block of a call rejected
            // as busy therefore leaves the flag of the call in progress untouched.
            bool ownsConnecting = false;
            try
            {
                // When the token is cancelled, this disposes whatever device the static field
                // holds at that moment, which may be one left from an earlier connection.
                timeoutToken.Register(() =>
                {
                    if (wfdDevice != null)
                    {
                        wfdDevice?.Dispose();

                    }
                });

                // A second call while FromIdAsync is still pending returns failure code 2 instead
                // of starting another.
                if (isConnecting)
                {
                    LogHelper.Info($"等待 FromIdAsync 返回，{discoveredDevice.DeviceInfo.Name}本次连接不执行 FromIdAsync 操作");
                    return BizResult.BuildFailure<WiFiDirectFromIdInfo>($"上次 FromId 连接未完成，不进行此次连接", 2);
                }

                isConnecting = true;
                ownsConnecting = true;


                //https://learn.microsoft.com/zh-cn/answers/questions/858106/task-not-awaiting-when-calling-an-async-method-fro
                await System.Windows.Application.Current.Dispatcher.Invoke(async () =>
                {
                    AppService.Instance.TraceWriteline($"{discoveredDevice.DeviceInfo.Name} FromIdAsync 开始");
                    LogHelper.Info($"{discoveredDevice.DeviceInfo.Name} FromIdAsync 开始");
                    wfdDevice = await WiFiDirectDevice.FromIdAsync(discoveredDevice.DeviceInfo.Id);
                    LogHelper.Info($"{discoveredDevice.DeviceInfo.Name} FromIdAsync 完成");
                    AppService.Instance.TraceWriteline($"{discoveredDevice.DeviceInfo.Name} FromIdAsync 完成");
                });
            }
            catch (TimeoutException)
            {
                //当安卓应用程序处于后台时，及系统处于锁定状态时 FromIdAsync exp below.
                //池化的对象调用Dispose将要导致 COM Exception。

                //另外由于设备不同部分情况 FromIdAsync 直接报错 0xC0000001, C# 超时无法捕获。方法内Continue 进程重启。
                LogHelper.Info($"安卓设备 {discoveredDevice.DeviceInfo.Name} FromId 发生TimeoutException ");
                // Result numbers separate causes: 2 means busy, 4 timeout, 3 a COM error, and 7
                // any failure after the first block.
                return BizResult.BuildFailure<WiFiDirectFromIdInfo>($"FromIdAsync 主动连接设备超时，耗时", 4);
            }
            catch (TaskCanceledException exp)
            {
                LogHelper.Info($"安卓设备 {discoveredDevice.DeviceInfo.Name} FromId 发生TaskCanceledException ");
                // Cancellation is passed on to the caller, not turned into a result.
                throw exp;
            }
            catch (COMException)
            {
                LogHelper.Info($"安卓设备 {discoveredDevice.DeviceInfo.Name} FromId 发生COMException ");
                //0xC00000FD（STATUS_STACK_OVERFLOW）错误

                //0xC000026B超时后调用正常设备也报 COMException 可重启系统服务解决，退出应用打开重试
                return BizResult.BuildFailure<WiFiDirectFromIdInfo>($"FromId 连接设备发生异常", 3);
            }
            finally
            {
                // Runs for every outcome, including a call rejected as busy and a rethrown
                // cancellation.
                FromIdConnectTimeoutComplete?.Invoke();
                if (ownsConnecting)
                {
                    isConnecting = false;
                }
            }

            //获取IP
            try
            {
                // Reached only when the first block finished without returning. Any failure here,
                // including a missing device or no endpoint pair, other than cancellation, is
                // caught below and ends with code 7.
                wfdDevice.ConnectionStatusChanged += WfdDevice_ConnectionStatusChanged;
                // Created after subscribing and left for StopConnectDevice to wait on; each new
                // connection replaces the older source.
                wfdDeviceDisConnectCTS = new TaskCompletionSource();

                var endpointPairs = wfdDevice.GetConnectionEndpointPairs();
                // Only the first endpoint pair is read, and its host names are turned into strings
                // through interpolation.
                var remoteHostName = endpointPairs[0].RemoteHostName;
                var localHostName = endpointPairs[0].LocalHostName;

                return BizResult.BuildSuccess<WiFiDirectFromIdInfo>(new WiFiDirectFromIdInfo
                {
                    LocalIPAddress = $"{localHostName}",
                    RemoteIPAddress = $"{remoteHostName}"
                });
            }
            catch (TaskCanceledException exp)
            {
                LogHelper.Error($"{discoveredDevice.DeviceInfo.Name} 连接超时");
                throw new TaskCanceledException("设备连接超时");//不会被应用层捕获，私有方法内部捕获
            }
            catch (Exception exp)
            {
                LogHelper.Info($"安卓设备 {discoveredDevice.DeviceInfo.Name} FromId 发生Exception 。Message:{exp.Message},StackTrace:{exp.StackTrace}");
            }

            return BizResult.BuildFailure<WiFiDirectFromIdInfo>($"FromId 连接设备发生异常", 7);
        }

        /// <summary>
        /// Logs on every connection status change, but only Disconnected completes the source, and
        /// TrySetResult ignores any later Disconnected report.
        /// </summary>
        private void WfdDevice_ConnectionStatusChanged(WiFiDirectDevice sender, object args)
        {
            LogHelper.Info($"P2P {sender.DeviceId} 断开连接");
            AppService.Instance.TraceWriteline($"{sender.DeviceId} 断开连接");
            if (sender.ConnectionStatus == WiFiDirectConnectionStatus.Disconnected)
            {
                LogHelper.Info($"设置 P2P 断开连接完成");
                wfdDeviceDisConnectCTS?.TrySetResult();
            }
        }

        /// <summary>
        /// Completes the stop source only while StopWatcher still holds it; TrySetResult ignores
        /// repeats.
        /// </summary>
        private void _deviceWatcher_Stopped(DeviceWatcher sender, object args)
        {
            stopWatcherCompleteCTS?.TrySetResult();
        }

        private void _deviceWatcher_EnumerationCompleted(DeviceWatcher sender, object args)
        {
            OnEnumerationCompleted?.Invoke();
        }

        private void _deviceWatcher_Updated(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            OnDeviceUpdated?.Invoke(args);
        }

        private void _deviceWatcher_Removed(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            OnDeviceRemoved?.Invoke(args);
        }

        private void _deviceWatcher_Added(DeviceWatcher sender, DeviceInformation args)
        {
            OnDeviceAdded?.Invoke(new DiscoveredDevice(args));
        }

        /// <summary>
        /// 重启网络服务的方式修复设备发现失败，可以修复已经连接过的设备发现失败的问题
        /// 此方法启动后，不要执行 PublishEnable 和 StopPublished 方法，会冲突
        /// </summary>
        /// <returns></returns>
        public async Task RestartNetwork()
        {
            // Remembers the first connected SSID, or null when there is none. With null the SSID
            // check below never matches, so an interface is polled for the full 30 seconds before
            // the loop moves on to the next one.
            string connectWifi = NativeWifi.EnumerateConnectedNetworkSsids().FirstOrDefault()?.ToString();

            foreach (InterfaceInfo interfaceInformation in NativeWifi.EnumerateInterfaces())
            {
                var interfaceRadio = NativeWifi.GetInterfaceRadio(interfaceInformation.Id);
                if (interfaceRadio is null)
                    continue;
                // Only interfaces with at least one radio set reporting On are cycled: off, 3 s
                // pause, on, 2 s pause, then up to 30 one-second polls, about 35 s at most per
                // interface.
                if (interfaceRadio.RadioSets.Where(p => p.On is true).Count() > 0)
                {
                    NativeWifi.TurnOffInterfaceRadio(interfaceInformation.Id);
                    await Task.Delay(3000);

                    NativeWifi.TurnOnInterfaceRadio(interfaceInformation.Id);
                    await Task.Delay(2000);

                    // This polls once a second, for at most 30 seconds, until the saved SSID
                    // reappears. It returns after reconnecting the first interface, so any further
                    // interfaces are not cycled.
                    for (int tries = 0; tries < 30; tries++)
                    {
                        foreach (AvailableNetworkPack network in NativeWifi.EnumerateAvailableNetworks())
                        {
                            if (network.Ssid.ToString() == connectWifi)
                            {
                                // Rejoins by SSID on the same interface, using the BSS type of the
                                // matching network from the scan.
                                NativeWifi.ConnectNetwork(interfaceInformation.Id, connectWifi, network.BssType);
                                return;
                            }
                        }
                        await Task.Delay(1000);
                    }

                }
            }
        }
    }
}
