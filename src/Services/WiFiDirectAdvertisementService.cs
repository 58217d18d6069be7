/*
 * Manages two ways of sharing a network from this PC: the Windows mobile hotspot, reached through
 * a NetworkOperatorTetheringManager built from the internet connection profile, and a Wi-Fi Direct
 * advertisement that also offers a legacy SSID and passphrase. The hotspot methods read or start
 * tethering and keep the SSID and passphrase in fields. StartAdvertiseHostspot creates the
 * publisher and the connection listener. Each incoming request becomes a WiFiDirectDevice whose
 * endpoints go out through OnDevicePair and whose disconnect goes out through
 * OnDeviceConnectionStatusChanged. StopAdvertise stops tethering only if this class started it,
 * then tears down the publisher and listener. Profile lookups and tethering start and stop calls
 * run through the WPF Dispatcher.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using ValvaTo.Helper.Utils;
using ValvaTo.Model;
using Windows.Devices.Enumeration;
using Windows.Devices.WiFiDirect;
using Windows.Foundation;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.Networking.NetworkOperators;
using Windows.Security.Credentials;
using Application = System.Windows.Application;

namespace ValvaTo.Services;

public class WiFiDirectAdvertisementService
{
    private WiFiDirectAdvertisementPublisher _publisher;
    private WiFiDirectConnectionListener _listener;

    public Action<EndpointPair, string> OnDevicePair { get; set; }

    public Action<WiFiDirectAdvertisementPublisherStatus, WiFiDirectError>? OnAdvertisePublishStatusChanged { get; set; }

    public Action<string, string> OnDeviceConnectionStatusChanged { get; set; }

    /// <summary>
    /// Overwritten by every hotspot start and by GetSystemWiFiInfo, so these hold the credentials
    /// from the most recent of those calls.
    /// </summary>
    private string mySSID = "";
    private string myPassword = "";
    /// <summary>
    /// Set only by SaveSystemHotspotInfo.
    /// </summary>
    private string originalSSID = "";
    private string originalPwd = "";

    /// <summary>
    /// Maps a connected WiFiDirectDevice id to the display name from its connection request, so a
    /// disconnect can be reported with that name.
    /// </summary>
    private ConcurrentDictionary<string, string> _pendingConnections = new();
    private TaskCompletionSource stopPublishCTS;

    private object hotspotLock = new();

    /// <summary>
    /// True only after StartSystemHotspot has itself turned tethering on. StopWifiDirect acts only
    /// while it is true, so a hotspot that was already on before this class ran is left running.
    /// </summary>
    private bool myWifiDirect = false;
    /// <summary>
    /// Replaced by each method that looks up the connection profile, so it always reflects the last
    /// lookup.
    /// </summary>
    private NetworkOperatorTetheringManager tetheringManager = null;
    private ConnectionProfile GetSystemHotspotConnectionProfile()
    {
        ConnectionProfile connectionProfile = null;
        // Invoke runs the lookup on the UI thread and blocks until it returns. The closure assigns
        // the profile, which may be null when there is no internet connection profile.
        Application.Current.Dispatcher.Invoke(() =>
            connectionProfile = NetworkInformation.GetInternetConnectionProfile());
        return connectionProfile;
    }


    /// <summary>
    /// The ssid and password arguments are not used. The SSID and passphrase come from the current
    /// access point configuration. If tethering is already on, success is returned without starting
    /// anything and myWifiDirect stays false.
    /// </summary>
    public async Task<BizResult<SystemWiFiInfo>> StartSystemHotspot(string ssid, string password)
    {
        try
        {
            ConnectionProfile connectionProfile = GetSystemHotspotConnectionProfile();
            if (connectionProfile == null)
            {
                LogHelper.Info($"获取到系统热点的配置信息为null");
                AppService.Instance.TraceWriteline($"获取到系统热点的配置信息为null");
                return BizResult.BuildFailure<SystemWiFiInfo>("获取到系统热点的配置信息为空");
            }
            tetheringManager = NetworkOperatorTetheringManager.CreateFromConnectionProfile(connectionProfile);
            // The credentials are read before the state check, so both success paths below return
            // the same configured values.
            var config = tetheringManager.GetCurrentAccessPointConfiguration();
            mySSID = config.Ssid;
            myPassword = config.Passphrase;
            if (tetheringManager != null)
            {
                if (tetheringManager.TetheringOperationalState == TetheringOperationalState.On)
                {
                    LogHelper.Info($"系统热点处于开启状态,SSID:{mySSID}");
                    //成功了，
                    return BizResult.BuildSuccess<SystemWiFiInfo>(new SystemWiFiInfo()
                    {
                        SSID = config.Ssid,
                        Password = config.Passphrase
                    });
                }
            }
            NetworkOperatorTetheringOperationResult result = null;
            // Invoke returns the Task of the async lambda, and awaiting it waits for
            // StartTetheringAsync to finish, so result is set before its Status is read.
            await Application.Current.Dispatcher.Invoke(async () =>
            {
                result = await tetheringManager.StartTetheringAsync();
            });
            if (result.Status == TetheringOperationStatus.Success)
            {
                myWifiDirect = true;
                LogHelper.Info($"通过享屏成功启动系统热点,SSID:{mySSID}");
                Trace.WriteLine($"通过享屏成功启动系统热点,SSID:{mySSID}");
                Console.WriteLine($"热点启动成功 SSID:{mySSID},Status:{result.Status}");
                return BizResult.BuildSuccess<SystemWiFiInfo>(new SystemWiFiInfo()
                {
                    SSID = config.Ssid,
                    Password = config.Passphrase
                });
            }
            else
            {
                LogHelper.Info($"通过享屏启动系统热点失败,SSID:{mySSID}");
                Trace.WriteLine($"启动系统热点 失败,SSID:{mySSID}");
                Console.WriteLine($"热点启动失败 SSID:{mySSID},Status:{result.Status}");
                return BizResult.BuildFailure<SystemWiFiInfo>("开启系统热点失败");
            }
        }
        catch (Exception exp)
        {
            LogHelper.Info($"启动系统热点发生异常,Message:{exp.Message},Stacktrace:{exp.StackTrace}");
            // Both the exception message and its stack trace go into the failure result, not only
            // into the log.
            return BizResult.BuildFailure<SystemWiFiInfo>($"开启系统热点发生异常：Message:{exp.Message}," +
                $"Stacktrace:{exp.StackTrace}");
        }
    }

    /// <summary>
    /// Returns the live access point SSID and passphrase. It falls back to the given ssid and pwd
    /// when there is no connection profile or when any step throws. On success it also updates
    /// mySSID, myPassword and tetheringManager.
    /// </summary>
    public SystemWiFiInfo GetSystemWiFiInfo(string ssid, string pwd)
    {
        try
        {
            ConnectionProfile connectionProfile = GetSystemHotspotConnectionProfile();
            if (connectionProfile == null)
            {
                //没有打开热点
                return new SystemWiFiInfo()
                {
                    SSID = ssid,
                    Password = pwd
                };
            }
            tetheringManager = NetworkOperatorTetheringManager.CreateFromConnectionProfile(connectionProfile);

            var config = tetheringManager.GetCurrentAccessPointConfiguration();
            mySSID = config.Ssid;
            myPassword = config.Passphrase;
            return new SystemWiFiInfo()
            {
                SSID = config.Ssid,
                Password = config.Passphrase
            };
        }
        catch (Exception exp)
        {
            return new SystemWiFiInfo()
            {
                SSID = ssid,
                Password = pwd
            };
        }
    }

    /// <summary>
    /// After this call, the user settings hold exactly ssid and password. A save happens when both
    /// stored values are blank, or when either one differs. If nothing changed, nothing is written.
    /// </summary>
    private void SaveSystemHotspotInfo(string ssid, string password)
    {
        originalPwd = password;
        originalSSID = ssid;
        var userSettings = SettingsService.Instance.GetUserSettings();
        if (string.IsNullOrWhiteSpace(userSettings.SSID) && string.IsNullOrWhiteSpace(userSettings.SSIDPassword))
        {
            userSettings.SSID = originalSSID;
            userSettings.SSIDPassword = originalPwd;
            SettingsService.Instance.SaveSettings(userSettings);
        }
        else
        {
            if (userSettings.SSID != originalSSID || userSettings.SSIDPassword != originalPwd)
            {
                userSettings.SSID = originalSSID;
                userSettings.SSIDPassword = originalPwd;
                SettingsService.Instance.SaveSettings(userSettings);
            }
        }
    }

    /// <summary>
    /// The arguments become the legacy SSID and passphrase that non-Wi-Fi-Direct clients use to
    /// join. An autonomous group owner lets this PC form the group itself instead of negotiating
    /// for that role.
    /// </summary>
    public bool StartAdvertiseHostspot(string ssid, string password)
    {
        try
        {
            mySSID = ssid;
            myPassword = password;
            Trace.WriteLine("开始 IOS 热点");
            // A publisher from an earlier start is stopped and let go before it is replaced.
            StopPublisher();
            _publisher = new WiFiDirectAdvertisementPublisher();
            _publisher.StatusChanged += _publisher_StatusChanged;
            // A new listener is created on each start. The old one's handler is detached only in
            // StopAdvertise.
            _listener = new WiFiDirectConnectionListener();
            _listener.ConnectionRequested += _listener_ConnectionRequested;
            _publisher.Advertisement.ListenStateDiscoverability = WiFiDirectAdvertisementListenStateDiscoverability.Normal;
            _publisher.Advertisement.IsAutonomousGroupOwnerEnabled = true;
            _publisher.Advertisement.LegacySettings.IsEnabled = true;
            var passwordCredential = new PasswordCredential();
            passwordCredential.Password = myPassword;
            _publisher.Advertisement.LegacySettings.Passphrase = passwordCredential;

            _publisher.Advertisement.LegacySettings.Ssid = mySSID;

            _publisher.Start();
            // The status is read right after Start(). Returning false here does not stop the
            // publisher or detach its handlers; StopAdvertise or the next start does.
            if (_publisher.Status == WiFiDirectAdvertisementPublisherStatus.Started)
            {
                LogHelper.Info($"通过享屏启动 p2p 网络成功，ssid:{ssid}");
                return true;
            }
            else
            {
                LogHelper.Info($"通过享屏启动 p2p 网络失败，");
                return false;
            }
        }
        catch (Exception exp)
        {
            LogHelper.Info($"启动P2P热点发生异常,Message:{exp.Message},Stacktrace:{exp.StackTrace}");
            return false;
        }
    }

    /// <summary>
    /// A device asks to join the group: it is connected, and its endpoints are handed on.
    /// </summary>
    private async void _listener_ConnectionRequested(WiFiDirectConnectionListener sender, WiFiDirectConnectionRequestedEventArgs args)
    {
        try
        {
            // The request is disposed when the handler ends, including after the awaited connect.
            using var request = args.GetConnectionRequest();
            // Only the first endpoint pair is handed on. If the device reports none, OnDevicePair
            // is not raised.
            var pair = (await HandleConnectionRequestAsync(request))?.FirstOrDefault();
            if (pair != null)
            {
                // Because this handler is async void, exceptions are caught here; they would not
                // reach any caller.
                OnDevicePair?.Invoke(pair, request.DeviceInformation.Id);
            }
        }
        catch (Exception exp)
        {
            LogHelper.Info($"处理 p2p 连接请求发生异常,Message:{exp.Message},Stacktrace:{exp.StackTrace}");
        }
    }

    /// <summary>
    /// Connects the requesting device; its disconnect is reported through
    /// OnDeviceConnectionStatusChanged.
    /// </summary>
    private async Task<IReadOnlyCollection<EndpointPair>> HandleConnectionRequestAsync(WiFiDirectConnectionRequest connectionRequest)
    {
        // Creating the WiFiDirectDevice from the request's id is what accepts the connection.
        var wfdDevice = await WiFiDirectDevice.FromIdAsync(connectionRequest.DeviceInformation.Id);
        // The indexer overwrites any earlier name for the same device id, so a device that
        // reconnects keeps only one entry.
        _pendingConnections[wfdDevice.DeviceId] = connectionRequest.DeviceInformation.Name;
        wfdDevice.ConnectionStatusChanged += WfdDevice_ConnectionStatusChanged;
        return wfdDevice.GetConnectionEndpointPairs();
    }

    /// <summary>
    /// Only a change to Disconnected is reported, and only for devices recorded in
    /// _pendingConnections.
    /// </summary>
    private void WfdDevice_ConnectionStatusChanged(WiFiDirectDevice? sender, object? args)
    {
        // If the connection status is Disconnected, we need to notify the new page
        if (sender.ConnectionStatus == WiFiDirectConnectionStatus.Disconnected)
        {
            if (_pendingConnections.ContainsKey(sender.DeviceId))
            {
                // If we got here, we were notified that a device became disconnected while holding a handle to its WiFiDirectDevice
                // Tell the page so the UI can get updated and any sockets can be closed
                OnDeviceConnectionStatusChanged?.Invoke(sender.DeviceId, _pendingConnections[sender.DeviceId]);
            }
        }
    }

    /// <summary>
    /// Paired means at least one Device-kind entry shares the AEP's device address. The address is
    /// read from the AEP by id, then all devices with that address are searched. Lookup failures
    /// and a null result surface as exceptions.
    /// </summary>
    private async Task<bool> IsAepPairedAsync(string deviceId)
    {
        var propertyList = new List<string>()
        {
            // These properties are additional information properties on WiFiDirectDevice and Bluetooth devices
            // See https://msdn.microsoft.com/en-us/library/windows/desktop/hh448449(v=vs.85).aspx
            "System.Devices.Aep.DeviceAddress"
        };

        var queryString = $"System.Devices.Aep.AepId:=\"{deviceId}\"";

        DeviceInformation aepInfo = null;
        try
        {
            aepInfo = await DeviceInformation.CreateFromIdAsync(deviceId, propertyList);
        }
        catch (Exception ex)
        {
            throw new Exception("DeviceInformation.CreateFromIdAsync threw an exception:" + ex.Message);
        }

        if (aepInfo == null)
        {
            throw new Exception("Device Information is null");
        }

        // This queryString replaces the AepId query built above, so only the address query is run.
        queryString = $"System.Devices.Aep.DeviceAddress:=\"{aepInfo.Properties["System.Devices.Aep.DeviceAddress"]}\"";

        var deviceInfoCollection = await DeviceInformation.FindAllAsync(queryString, null, DeviceInformationKind.Device);
        return deviceInfoCollection.Count > 0;
    }

    private void _publisher_StatusChanged(
       WiFiDirectAdvertisementPublisher sender,
       WiFiDirectAdvertisementPublisherStatusChangedEventArgs args)
    {
        if (args.Status == WiFiDirectAdvertisementPublisherStatus.Started)
        {
        }
        else if (args.Status == WiFiDirectAdvertisementPublisherStatus.Stopped)
        {
            // Completes a waiter on the stop event when one has been assigned. Started needs no
            // action.
            stopPublishCTS?.SetResult();
        }

        // Every status change is forwarded with its error value, whatever the branch above did.
        OnAdvertisePublishStatusChanged?.Invoke(args.Status, args.Error);
    }

    /// <summary>
    /// Waits at most 10 seconds for tethering to stop. A timeout or error is logged and swallowed,
    /// and the publisher is still stopped and the handlers detached afterwards, where
    /// StartAdvertiseHostspot started and attached them.
    /// </summary>
    public async Task StopAdvertise()
    {
        LogHelper.Info($"开始停止系统热点");
        try
        {
            await StopWifiDirect().TimeoutAfter(TimeSpan.FromSeconds(10));
            LogHelper.Info($"停止系统热点任务完成");
        }
        catch (Exception ex)
        {
            LogHelper.Info($"停止系统热点超时");
        }
        LogHelper.Info($"停止系统热点完成");

        // The publisher is stopped even if stopping tethering timed out or threw.
        StopPublisher();
        if (_listener != null)
        {
            _listener.ConnectionRequested -= _listener_ConnectionRequested;
        }

        // Clearing both fields makes the next StopPublisher a no-op, and makes the next start
        // build fresh objects.
        _publisher = null;
        _listener = null;
    }

    /// <summary>
    /// A started publisher stops, and its StatusChanged handler is detached.
    /// </summary>
    private void StopPublisher()
    {
        if (_publisher != null)
        {
            // The handler is detached before Stop, so the Stopped event from this stop is not
            // forwarded to OnAdvertisePublishStatusChanged.
            _publisher.StatusChanged -= _publisher_StatusChanged;
            if (_publisher.Status == WiFiDirectAdvertisementPublisherStatus.Started)
            {
                _publisher.Stop();
            }
        }
    }

    private async Task StopWifiDirect()
    {
        LogHelper.Info($"停止系统热点 StopWifiDirect");
        if (tetheringManager != null)
        {
            LogHelper.Info($"停止系统热点 tetheringManager");
            if (myWifiDirect)
            {
                Trace.WriteLine("需要停止当前的系统热点");
                AppService.Instance.TraceWriteline($"需要停止当前的系统热点");
                // A null profile returns early and leaves myWifiDirect true, so a later stop tries
                // again.
                var connectionProfile = GetSystemHotspotConnectionProfile();
                if (connectionProfile == null)
                {
                    return;
                }
                tetheringManager = NetworkOperatorTetheringManager.CreateFromConnectionProfile(connectionProfile);
                // At most three attempts are made. Each one asks tethering to stop, waits 300 ms,
                // and rebuilds the manager from the same profile, so the Off check reads a fresh
                // state. The loop ends at the first Off reading.
                for (int i = 0; i < 3; i++)
                {
                    await Application.Current.Dispatcher.Invoke(async () =>
                    {
                        var result = await tetheringManager.StopTetheringAsync();
                        //系统问题要调用两次才可以停止
                        await Task.Delay(300);
                        if (result.Status == TetheringOperationStatus.Success)
                        {
                            //关闭成功
                            myWifiDirect = false;
                            AppService.Instance.TraceWriteline($"关闭系统热点成功");
                        }
                        tetheringManager = NetworkOperatorTetheringManager.CreateFromConnectionProfile(connectionProfile);
                    });

                    if (tetheringManager.TetheringOperationalState == TetheringOperationalState.Off)
                    {
                        break;
                    }
                }
                // The flag is cleared even if tethering is still on after three attempts, so a
                // later stop will not retry.
                myWifiDirect = false;
            }
        }
    }

    /// <summary>
    /// Reports true only when tethering is on right now. It starts nothing, and ssid and password
    /// are not used. It also replaces tetheringManager with one built from the current profile.
    /// </summary>
    public async Task<bool> WiFiDirectUCanuse(string ssid, string password)
    {
        ConnectionProfile connectionProfile = GetSystemHotspotConnectionProfile();
        if (connectionProfile == null)
        {
            LogHelper.Info($"没有获取到系统热点的连接信息，所以返回热点启动失败");
            return false;
        }
        tetheringManager = NetworkOperatorTetheringManager.CreateFromConnectionProfile(connectionProfile);
        if (tetheringManager.TetheringOperationalState == TetheringOperationalState.On)
        {

            NetworkOperatorTetheringAccessPointConfiguration config = tetheringManager.GetCurrentAccessPointConfiguration();
            if (tetheringManager.TetheringOperationalState == TetheringOperationalState.On)
            {
                return true;
            }
            return false;
        }
        return false;
    }
}
