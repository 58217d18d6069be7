using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Enums;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;
using ValvaTo.ViewModel;

namespace ValvaTo
{
    /// <summary>
    /// The state of the main window and of the phone link behind it: the devices the SDK finds,
    /// the one connected, the cast running, and the messages that the windows wait for.
    /// </summary>
    public partial class MainViewModel : NotifyObject
    {
        public static MainViewModel Instance { get; } = new MainViewModel();

        /// <summary>
        /// Heights of the cast window's title bar and bottom tool bar, in pixels.
        /// </summary>
        public const double TITLE_HEIGHT = 38;
        public const double BOTTOM_HEIGHT = 46;

        private string sdkVersion = "";
        private CmdRDeviceInfo selectItem;
        private bool visibilityWifiConnect;
        private bool visibilityCosting;
        private bool visibilitySPLASHAd;
        private bool visibilityNATIVEAd;
        private bool visibilityOpenWLAN;
        private bool isPCAudioCheck;
        private bool isAndroidAudioCheck = true;
        private bool isCheckToggleButtonCostPage;
        private bool hasPassword;
        private bool driverState;
        private int bleSurpportType;
        private bool showP2PRemind;
        private bool showEnableCopyPaste;
        private bool enableCopyPaste = true;
        private bool isPaire;
        private List<BannerAD> bannerADs = new List<BannerAD>();
        private string tostMsg;
        private bool visibilityTost;
        private int tostVersion;
        private WindowDialogYesOrNo windowDialogYesOrNo;
        private readonly List<Action<object>> wiFiDirectStartAPCheckActions = new List<Action<object>>();
        private WiFiDirectDispatcherService wiFiDirectDispatcher;
        private string[] pendingFiles;

        public MainViewModel()
        {
            CommandSettings = new Command(o => WeakReferenceMessenger.Default.Send(new OpenSettingPageEvent()));
            // Closing the main window runs the whole clean-up, as the tray's exit does.
            CommandClose = new Command(o => Application.Current.MainWindow?.Close());
            WeakReferenceMessenger.Default.Register<StartConnectByCodeEvent>(this, (r, m) => _ = ConnectByCode(m.Code));
            RegisterCastWindowEvents();
            WeakReferenceMessenger.Default.Register<SendShareCopyPasteEvent>(this, (r, m) => ShareCopyPaste(m.ShareContent));
        }

        #region 事件

        public event EventHandler<object> EventSystemExit;
        public event EventHandler<object> EventCostExit;
        public event EventHandler<object> EventAirplayDecoder;
        public event EventHandler<object> EventAndroidDecoder;
        public event EventHandler<string> BlueLoaded;
        public event EventHandler<string> EventReviceCmd;
        public event EventHandler<string> EventReviceDevice;
        public event EventHandler<EventArgsSetItem> EventSettingPageChange;
        public event EventHandler<int> EventSocketActiveError;
        public event EventHandler<int> EventSocketActiveOk;
        public event EventHandler<DeviceCastMsgInfo> EventDeviceScreenInfoRefreshed;
        public event EventHandler<bool> EventStartCostWorkingArea;

        #endregion

        #region 属性

        /// <summary>
        /// The phone-link SDK's version, "a.b.c"; empty until the SDK has reported it.
        /// </summary>
        public string SdkVersion
        {
            get { return sdkVersion; }
            set { sdkVersion = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The device connected, or being connected; null without one.
        /// </summary>
        public CmdRDeviceInfo SelectItem
        {
            get { return selectItem; }
            set { selectItem = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// A phone is connected.
        /// </summary>
        public bool VisibilityWifiConnect
        {
            get { return visibilityWifiConnect; }
            set { visibilityWifiConnect = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// A cast is running.
        /// </summary>
        public bool VisibilityCosting
        {
            get { return visibilityCosting; }
            set { visibilityCosting = value; RaisePropertyChanged(); }
        }

        public bool VisibilitySPLASHAd
        {
            get { return visibilitySPLASHAd; }
            set { visibilitySPLASHAd = value; RaisePropertyChanged(); }
        }

        public bool VisibilityNATIVEAd
        {
            get { return visibilityNATIVEAd; }
            set { visibilityNATIVEAd = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The Wi-Fi radio is off, so the prompt to turn on WLAN shows.
        /// </summary>
        public bool VisibilityOpenWLAN
        {
            get { return visibilityOpenWLAN; }
            set { visibilityOpenWLAN = value; RaisePropertyChanged(); }
        }

        public bool VisibilityIsIOS => SelectItem?.IsAppleMobileTerminal == true;

        /// <summary>
        /// The phone's sound plays on the PC.
        /// </summary>
        public bool IsPCAudioCheck
        {
            get { return isPCAudioCheck; }
            set { isPCAudioCheck = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The phone's sound plays on the phone.
        /// </summary>
        public bool IsAndroidAudioCheck
        {
            get { return isAndroidAudioCheck; }
            set { isAndroidAudioCheck = value; RaisePropertyChanged(); }
        }

        public bool IsCheckToggleButtonCostPage
        {
            get { return isCheckToggleButtonCostPage; }
            set { isCheckToggleButtonCostPage = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The connected phone's screen lock has a password.
        /// </summary>
        public bool HasPassword
        {
            get { return hasPassword; }
            set { hasPassword = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The PC's Bluetooth driver is there, though too old for remote control.
        /// </summary>
        public bool DriverState
        {
            get { return driverState; }
            set { driverState = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// What the SDK says of the PC's Bluetooth LE: 1 on with HID, 2 off, -2 not supported.
        /// </summary>
        public int BleSurpportType
        {
            get { return bleSurpportType; }
            set { bleSurpportType = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Wi-Fi Direct did not start, so the reminder to join one Wi-Fi shows.
        /// </summary>
        public bool ShowP2PRemind
        {
            get { return showP2PRemind; }
            set { showP2PRemind = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The connected phone can share its clipboard.
        /// </summary>
        public bool ShowEnableCopyPaste
        {
            get { return showEnableCopyPaste; }
            set { showEnableCopyPaste = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The user lets the clipboard be shared.
        /// </summary>
        public bool EnableCopyPaste
        {
            get { return enableCopyPaste; }
            set { enableCopyPaste = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The connected phone is paired over Bluetooth.
        /// </summary>
        public bool IsPaire
        {
            get { return isPaire; }
            set { isPaire = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The transfer shown in the window.
        /// </summary>
        public TaskModel TaskModel => FileTransferViewModel.Instance.TaskModel;

        public List<BannerAD> BannerADs
        {
            get { return bannerADs; }
            set { bannerADs = value; RaisePropertyChanged(); }
        }

        public string TostMsg
        {
            get { return tostMsg; }
            set { tostMsg = value; RaisePropertyChanged(); }
        }

        public bool VisibilityTost
        {
            get { return visibilityTost; }
            set { visibilityTost = value; RaisePropertyChanged(); }
        }

        public ICommand CommandSettings { get; }

        public ICommand CommandClose { get; }

        #endregion

        #region 页面与提示

        /// <summary>
        /// Shows a page over the main window (Type 1), or closes it (Type 0).
        /// </summary>
        public void ShowSetPage(EventArgsSetItem item)
        {
            EventSettingPageChange?.Invoke(this, item);
        }

        /// <summary>
        /// Shows a short message for some seconds.
        /// </summary>
        public void SetTostMsg(string msg, bool isSuccess = true, int seconds = 2)
        {
            LogHelper.Info("提示：" + msg);
            int version = ++tostVersion;
            TostMsg = msg;
            VisibilityTost = true;
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(t =>
            {
                if (version == tostVersion)
                {
                    VisibilityTost = false;
                }
            });
        }

        public void TransFileTost()
        {
            SetTostMsg("正在传输文件，请稍后再试", false);
        }

        /// <summary>
        /// Asks yes or no over the main window; the answer runs its action.
        /// </summary>
        public void ShowWindowYesOrNo(string msg, string yes, string no, Action actionYes, Action actionNo)
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                CloseWindowYes();
                var dialog = new WindowDialogYesOrNo("提示", msg, yes, no);
                windowDialogYesOrNo = dialog;
                (dialog.DataContext as WindowDialogYesOrNoViewModel).RequestClose += r =>
                {
                    dialog.Close();
                    if (r == ButtonResult.Yes)
                    {
                        actionYes?.Invoke();
                    }
                    else
                    {
                        actionNo?.Invoke();
                    }
                };
                dialog.ShowShadeDialog();
                if (windowDialogYesOrNo == dialog)
                {
                    windowDialogYesOrNo = null;
                }
            });
        }

        /// <summary>
        /// Closes the yes-or-no question if one is open, without an answer.
        /// </summary>
        public void CloseWindowYes()
        {
            var dialog = windowDialogYesOrNo;
            windowDialogYesOrNo = null;
            if (dialog != null)
            {
                AppService.Instance.DispatcherInvoke(dialog.Close);
            }
        }

        /// <summary>
        /// The splash ad is for users who are not members, before a phone connects.
        /// </summary>
        public bool IsCanShowSPLASHAd()
        {
            return ServiceSystem.ShowSPlashAndBannerAD() && !VisibilityWifiConnect;
        }

        /// <summary>
        /// The banner ads are for users who are not members, when there are banners.
        /// </summary>
        public bool IsCanShowNATIVEAd()
        {
            return ServiceSystem.ShowSPlashAndBannerAD() && BannerADs?.Count > 0;
        }

        #endregion

        #region 文件

        /// <summary>
        /// Sends the files to the device over the file-transfer SDK.
        /// </summary>
        public void SendFileCmd(CmdRDeviceInfo device, string[] files)
        {
            if (device == null || files == null || files.Length == 0)
            {
                SetTostMsg("请先连接设备", false);
                return;
            }
            FileTransferViewModel.Instance.TransferFileHandler(ToTransferDevice(device), files.Where(f => !string.IsNullOrEmpty(f)).ToList());
        }

        /// <summary>
        /// The file-transfer peer of a device.
        /// </summary>
        private static XTDevice ToTransferDevice(CmdRDeviceInfo device)
        {
            return new XTDevice
            {
                ip = device.connectip,
                commport = device.commport,
                dataport = device.dataport,
                customizedName = device.name,
                deviceId = device.mac,
                deviceType = device.devicetype,
            };
        }

        /// <summary>
        /// Files dropped on a window go to the connected phone, one transfer at a time.
        /// </summary>
        public void DropFiles(string[] files)
        {
            if (TaskModel.IsVisible)
            {
                TransFileTost();
                return;
            }
            LudpService.Instance.ActionC1000("1", VisibilityCosting ? "2" : "1");
            SendFileCmd(SelectItem, files);
        }

        /// <summary>
        /// Files sent from Explorer while no phone is connected wait for the next phone.
        /// </summary>
        public void SetMouseRight(string[] files)
        {
            pendingFiles = files;
            SetTostMsg("请先连接手机，连接后将发送所选文件", false, 3);
        }

        /// <summary>
        /// Sends the files Explorer handed over before the phone connected.
        /// </summary>
        private void SendPendingFiles()
        {
            var files = pendingFiles;
            pendingFiles = null;
            if (files != null)
            {
                SendFileCmd(SelectItem, files);
            }
        }

        #endregion

        #region Wi-Fi Direct

        private WiFiDirectDispatcherService WiFiDirectDispatcher => wiFiDirectDispatcher ??= new WiFiDirectDispatcherService(DeviceType.Android);

        /// <summary>
        /// Starts this PC's Wi-Fi Direct group for the phones when none runs; the result says
        /// whether one can be used.
        /// </summary>
        public async Task<BizResult<bool>> WiFiDirectStart()
        {
            try
            {
                var need = await WiFiDirectDispatcher.NeedStartWifiDirect();
                if (!need.Result)
                {
                    // Codes 0 and 1: the group runs or can be used; 2 and 3: it cannot start.
                    return BizResult.BuildSuccess(need.Code <= 1, need.Code);
                }
                var settings = SettingsService.Instance.GetUserSettings();
                var started = await WiFiDirectDispatcher.StartWiFiDirectForConnect(settings.SSID, settings.SSIDPassword);
                if (started.Success && started.Result != null)
                {
                    // The phone joins the hotspot by scanning its code.
                    AppService.Instance.DispatcherInvoke(() => new View.Dialog.WindowDialogHotspot(started.Result.SSID, started.Result.Password).Show());
                }
                return BizResult.BuildSuccess(started.Success, started.Code);
            }
            catch (Exception ex)
            {
                LogHelper.Error("启动 WiFi Direct 失败：" + ex.Message);
                return BizResult.BuildFailure<bool>(ex.Message, 0);
            }
        }

        public async Task StopWiFiDirect()
        {
            try
            {
                if (wiFiDirectDispatcher != null)
                {
                    await wiFiDirectDispatcher.StopWifDirect();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("停止 WiFi Direct 失败：" + ex.Message);
            }
        }

        /// <summary>
        /// The checks to run again when the Wi-Fi Direct group changes.
        /// </summary>
        public void AddWiFiDirectStartAPCheckAction(Action<object> action)
        {
            lock (wiFiDirectStartAPCheckActions)
            {
                wiFiDirectStartAPCheckActions.Add(action);
            }
        }

        private void RunWiFiDirectStartAPCheck(object state)
        {
            List<Action<object>> actions;
            lock (wiFiDirectStartAPCheckActions)
            {
                actions = wiFiDirectStartAPCheckActions.ToList();
            }
            actions.ForEach(a => a(state));
        }

        #endregion

        #region 退出

        /// <summary>
        /// Lets go of the connected phone, then runs the exit.
        /// </summary>
        public void SystemExit(Action exit)
        {
            LogHelper.Info("SystemExit 退出程序");
            try
            {
                ClostSocket();
            }
            catch (Exception ex)
            {
                LogHelper.Error("退出时断开设备失败：" + ex.Message);
            }
            exit?.Invoke();
        }

        /// <summary>
        /// The application is ending: the cast and the phone are let go.
        /// </summary>
        public void Current_Exit(object sender, ExitEventArgs e)
        {
            SystemExit(null);
        }

        #endregion
    }
}
