/*
 * Main window code-behind that builds the app's pages, watches the clipboard and runs shutdown.
 * The constructor shows a loading view and computes screen-to-smart-control ratios. Loaded
 * optionally fetches banner ads, then InitPage starts a one-second clipboard polling loop, creates
 * the cast window, the hidden smart-control window and the home and connected pages, and registers
 * this window for messenger messages; background tasks then start device watching, network and
 * Wi-Fi Direct checks and cast SDK setup. The polling loop and the messenger handlers share
 * lastChangeText and clearCopypaste to decide when to offer clipboard text to the phone. Closing
 * runs the view model's exit flow, which ends in CloseApplication killing the process.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Win32;
using ValvaTo.DllAPI.Capture;
using ValvaTo.Helper;
using ValvaTo.Helper.Utils;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Model.EventHandles.CmdEvent;
using ValvaTo.Services;
using ValvaTo.View;
using ValvaTo.View.Dialog;
using ValvaTo.View.PrepareCast;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading; 
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;


namespace ValvaTo
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : Window, IRecipient<OpenCopyPastePageEvent>, IRecipient<ReceiveCopyPasteEvent>, IRecipient<ShareCopyPasteResponseEvent>, IRecipient<CodeInputBoxDisableFocusEvent>, IRecipient<Device_Exit_Cmd_Event>, IRecipient<PauseCopypasteEvent>, IRecipient<OpenWLANEvent>,
        IRecipient<OpenSettingPageEvent>, IRecipient<OpenHelpCenterEvent>, IRecipient<CloseSubViewEventHandle>, IRecipient<MemberEventHandle>,
        IRecipient<Model.EventHandles.SmartControlEvent.StopSmartControlEvent>
    {
        /// <summary>
        /// First-run guide control; it is created only when ServiceJson.OOBEIsExists returns false
        /// and is removed again in OOBEUC_EventPageExit.
        /// </summary>
        private OOBEUC oobeUC = null;

        /// <summary>
        /// 启动/首次引导加载页面
        /// </summary>
        private StartLoadingView startLoadingView;

        /// <summary>
        /// 开始投屏页面
        /// </summary>
        private PrepareCastView prepareCastView;

        /// <summary>
        /// 首页
        /// </summary>
        private HomePageView homePageView;

        /// <summary>
        /// 桌面投屏页面
        /// </summary>
        private View.CastDesktop.SmartControlWindow smartControlWindow;

        /// <summary>
        /// The phone's mirror, drawn by the SDK; it waits off-screen between casts.
        /// </summary>
        private View.CastDesktop.CastWindow castWindow;


        /// <summary>
        /// 分享粘贴复制弹窗
        /// </summary>
        private WindowDialogShareCopyPaste windowDialogShareCopyPaste;

        /// <summary>
        /// 剪切板异步监听的暂停令牌
        /// </summary>
        private PauseTokenSource _pauseCTS = new PauseTokenSource();

        /// <summary>
        /// 检查剪切板的cancel
        /// </summary>
        private CancellationTokenSource _monitorCTS = new CancellationTokenSource();


        /// <summary>
        /// 设备监听时Cancel
        /// </summary>
        private CancellationTokenSource deviceWatcherCTS = new CancellationTokenSource();

        /// <summary>
        /// 上一次复制的内容
        /// </summary>
        private string lastChangeText = "";

        /// <summary>
        /// 点击取消时清理剪切板的内容
        /// </summary>
        private bool clearCopypaste = false;

        public MainView()
        {
            // The DataContext is set before InitializeComponent, so bindings created from the XAML
            // resolve against the shared view model from the start.
            DataContext = MainViewModel.Instance;

            InitializeComponent();

            // The debug console opened here is released again in SystemExit under the same
            // setting.
            if (AppConfigHelper.ShowTestView)
            {
                AllocConsole();
            }
            // The loading view sits on top of gridRoot until CloseADHandler, Instance_BlueLoaded
            // or that method's timeout removes it.
            startLoadingView = new StartLoadingView();
            startLoadingView.CloseADAction += CloseADHandler;
            gridRoot.Children.Add(startLoadingView);
            this.Loaded += MainView_Loaded;
            this.Activated += MainWindow_Activated;
            this.Deactivated += MainView_Deactivated;
            this.StateChanged += MainView_StateChanged;

            // The primary screen's pixel size is divided by the smart-control size to give the
            // scaling ratios. For example, a 2560-pixel-wide screen with a SmartControlWidth of
            // 1920 gives a width ratio of about 1.33.
            double width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            //计算缩放比例
            AppService.Instance.SmartControlCalcWidthRatio = width / AppService.Instance.SmartControlWidth;
            AppService.Instance.SmartControlCalcHeightRatio = height / AppService.Instance.SmartControlHeight;

            // The ratios are recomputed whenever display settings change, so they follow
            // resolution changes.
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
        }

        /// <summary>
        /// 关闭广告页回调
        /// </summary>
        private void CloseADHandler()
        {
            try
            {
                // The handler can be raised off the UI thread, so gridRoot is touched directly
                // only when already on the dispatcher and otherwise through BeginInvoke. The
                // Contains check keeps the removal harmless when another path has already removed
                // the view.
                if (this.Dispatcher.CheckAccess())
                {
                    if (startLoadingView != null && gridRoot.Children.Contains(startLoadingView))
                        gridRoot.Children.Remove(startLoadingView);
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (startLoadingView != null && gridRoot.Children.Contains(startLoadingView))
                            gridRoot.Children.Remove(startLoadingView);
                    }));
                }
            }
            catch (Exception exp)
            {
                // A failure here is only logged; the loading view may then stay visible.
                LogHelper.Info($"跳转主页面发生异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
            }
        }


        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // This repeats the constructor's calculation so the ratios match the new
            // primary-screen size.
            double width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            //计算缩放比例
            AppService.Instance.SmartControlCalcWidthRatio = width / AppService.Instance.SmartControlWidth;
            AppService.Instance.SmartControlCalcHeightRatio = height / AppService.Instance.SmartControlHeight;
        }

        private void MainView_Deactivated(object sender, EventArgs e)
        {
            // Other views learn that the main window lost focus through this broadcast.
            WeakReferenceMessenger.Default.Send(new MainWindowDeactivateEvent());
        }

        /// <summary>
        /// 监听剪切板
        /// </summary>
        /// <param name="pauseToken"></param>
        /// <param name="cts"></param>
        private void MonitorClipboard(PauseToken pauseToken, CancellationToken cts)
        {
            // The loop runs on the thread pool for the life of the app and is started once from
            // InitPage. On each pass it checks for cancellation, waits while paused and sleeps one
            // second. It then skips the pass when no device is connected, when the third
            // dot-separated part of the SDK version is below 21, when copy-paste is disabled or
            // when the clipboard text is blank. For example, version "1.2.21" gives 21 and goes
            // on, while "1.2.20" gives 20 and skips. A version with fewer than three parts or a
            // non-numeric third part throws, and the general catch below then ends the loop.
            Task.Run(async () =>
            {
                try
                {
                    LogHelper.Info("进入监听剪切板循环");
                    while (true)
                    {
                        try
                        {
                            // Cancelling _monitorCTS throws here, and the inner general catch logs
                            // the exception and breaks out of the loop.
                            cts.ThrowIfCancellationRequested();
                            // This blocks while MainView_StateChanged has paused the token, that
                            // is, while the window is minimized with no device connected.
                            await pauseToken.PauseIfRequestedAsync();
                            await Task.Delay(1000);

                            if (!MainViewModel.Instance.VisibilityWifiConnect)
                            {
                                continue;
                            }

                            int sdkVersionCode = int.Parse(AppService.Instance.GetSDKVersion().Split('.')[2]);
                            if (sdkVersionCode < 21)
                            {
                                Trace.WriteLine($"版本号小于21,不提示复制粘贴");
                                LogHelper.Info($"版本号小于21,不提示复制粘贴");
                                continue;
                            }

                            if (!MainViewModel.Instance.EnableCopyPaste)
                            {
                                continue;
                            }

                            string clipboardText = "";

                            Trace.WriteLine("开始检测剪切板");
                            // WPF clipboard access must run on the UI thread, so the read is
                            // marshalled there and the pool thread waits for it.
                            this.Dispatcher.Invoke(() =>
                            {
                                clipboardText = Clipboard.GetText();
                            });
                            Trace.WriteLine("获取检测剪切板");

                            if (string.IsNullOrWhiteSpace(clipboardText))
                            {
                                continue;
                            }

                            LogHelper.Info("lastChangeText:" + lastChangeText);
                            // Only text that differs from the last shared or received text is
                            // offered. lastChangeText is also set when the phone sends text, so
                            // received text is not offered back to it.
                            if (!lastChangeText.Equals(clipboardText) && MainViewModel.Instance.ShowEnableCopyPaste)
                            {
                                Trace.WriteLine("判断发送");
                                // The whole dialog runs inside this Invoke and ShowDialog is
                                // modal, so the polling loop waits until the user answers and two
                                // prompts never overlap.
                                this.Dispatcher.Invoke(() =>
                                {
                                    // The dialog shows at most the first 100 characters as a
                                    // preview, but the full text is what gets sent. For example, a
                                    // 150-character copy shows 100 characters and sends 150.
                                    if (clipboardText.Length > 100)
                                    {
                                        windowDialogShareCopyPaste = new WindowDialogShareCopyPaste(clipboardText.Substring(0, 100));
                                    }
                                    else
                                    {
                                        windowDialogShareCopyPaste = new WindowDialogShareCopyPaste(clipboardText);
                                    }
                                    // clearCopypaste is set to true before the dialog opens. The
                                    // PauseCopypasteEvent handler sets it to false before closing
                                    // the dialog, so a dialog closed that way leaves the clipboard
                                    // alone.
                                    clearCopypaste = true;
                                    //激活窗体
                                    WindowState = WindowState.Normal;
                                    Activate();

                                    windowDialogShareCopyPaste.ShowDialog();
                                    if (windowDialogShareCopyPaste.DialogResult == true)
                                    {
                                        // Text over 7500 characters is refused with a toast, and
                                        // the clipboard and lastChangeText are cleared so the same
                                        // long text is not offered again. For example, 8000
                                        // characters is refused and 7500 is sent.
                                        if (clipboardText.Length > 7500)
                                        {
                                            //内存过大
                                            MainViewModel.Instance.SetTostMsg("共享失败，内容过长", false);
                                            lastChangeText = "";
                                            Clipboard.SetDataObject("");
                                        }
                                        else
                                        {
                                            LogHelper.Info("发送剪切板共享内容" + clipboardText);
                                            // Sending goes through the messenger. lastChangeText
                                            // records the text so the next poll does not prompt
                                            // again, and the phone's answer is handled in
                                            // Receive(ShareCopyPasteResponseEvent).
                                            WeakReferenceMessenger.Default.Send(new SendShareCopyPasteEvent()
                                            {
                                                ShareContent = clipboardText
                                            });
                                            lastChangeText = clipboardText;
                                        }
                                    }
                                    else if (windowDialogShareCopyPaste.DialogResult == false)
                                    {
                                        // Declining empties the clipboard, so later polls find
                                        // blank text and skip, unless PauseCopypasteEvent closed
                                        // the dialog.
                                        if (clearCopypaste)
                                        {
                                            lastChangeText = "";
                                            Clipboard.SetDataObject("");
                                        }
                                    }
                                });
                            }
                        }
                        catch (ExternalException exp)
                        {
                            // Another program holds the clipboard open; the next poll reads it
                            // again.
                            LogHelper.Info($"检测剪切板异常发生异常" + exp.Message + exp.StackTrace);
                        }
                        catch (Exception exp)
                        {
                            // Any error other than a busy clipboard, including cancellation, logs
                            // and breaks, which ends the polling loop.
                            LogHelper.Info($"检测剪切板异常发生异常" + exp.Message + exp.StackTrace);
                            break;
                        }
                    }

                    LogHelper.Info("退出监听剪切板循环");
                }
                catch (OperationCanceledException exp)
                {
                    LogHelper.Info("监听剪切板任务取消" + exp.Message);
                }
                catch (Exception exp)
                {
                    LogHelper.Info($"检测剪切板发生异常" + exp.Message + exp.StackTrace);
                }
            });
        }


        /// <summary>
        /// The window's close ends the program: the clean-up runs, then the process ends.
        /// </summary>
        private bool closing = false;

        /// <summary>
        /// The close is always cancelled because CloseApplication ends the process itself. The
        /// closing flag turns every close request after the first into a no-op.
        /// </summary>
        private async void MainView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window stays until CloseApplication ends the process.
            e.Cancel = true;
            if (closing)
            {
                return;
            }
            closing = true;
            // Cancelling makes the clipboard loop stop at its next ThrowIfCancellationRequested
            // check.
            _monitorCTS.Cancel();
            _monitorCTS.Dispose();

            // The exit is handed to the view model's SystemExit, with CloseApplication passed as
            // the callback to run.
            MainViewModel.Instance.SystemExit(async () =>
            {
                await CloseApplication();
            });
        }

        /// <summary>
        /// Dispose is raced against a 10-second delay, and the finally block kills the process
        /// whichever finishes first, including when Dispose throws. If stopping Wi-Fi Direct hangs,
        /// for example, the process still ends after 10 seconds.
        /// </summary>
        private async Task CloseApplication()
        {


            try
            {
                Task disposeTask = Dispose();
                LogHelper.Info("关闭程序等待超时");

                Task finishTask = await Task.WhenAny(disposeTask, Task.Delay(TimeSpan.FromSeconds(10)));
                if (finishTask != disposeTask)
                {
                    LogHelper.Info($"等待10s超时");
                }
                LogHelper.Info("关闭程序等待结束");

                return;
            }
            catch (Exception exp)
            {
                return;
            }
            finally
            {
                LogHelper.Info("关闭程序");
                // Kill ends the process at once, so the Application.Exit handler added in InitPage
                // does not run on this path.
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Shutdown steps run in order: stop Wi-Fi Direct, remove the tray icon, then destroy the
        /// SDK interface. Because CloseApplication only waits 10 seconds, later steps may never run
        /// if an earlier one stalls.
        /// </summary>
        private async Task Dispose()
        {
            LogHelper.Info("CloseApplication 关闭程序");
            await MainViewModel.Instance.StopWiFiDirect();

            LogHelper.Info("CloseApplication 停止系统热点成功");

            // The tray icon belongs to the UI thread, so its menu is closed and the icon disposed
            // there, with the menu closed first.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (trayIcon != null)
                {
                    trayIcon.ContextMenu.IsOpen = false;
                    trayIcon?.Dispose();
                }
            });
            LogHelper.Info("SdkDestorySmlInterface-----start");
            int ret = await FreelinkService.Instance.SdkDestorySmlInterfaceAsync();
            LogHelper.Info("SdkDestorySmlInterface-----end" + ret.ToString());
        }

        private async void Instance_BlueLoaded(object sender, string e)
        {
            try
            {
                // When splash and banner ads are enabled, the loading view loads its ad; otherwise
                // the loading view is removed at once.
                Task t = Task.Run(async () =>
                {
                    if (ServiceSystem.ShowSPlashAndBannerAD())
                    {
                        if (startLoadingView != null)
                            await startLoadingView.InitAd();
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (startLoadingView != null)
                            {
                                gridRoot.Children.Remove(startLoadingView);
                            }
                        }));
                    }
                });

                try
                {
                    // The ad work gets at most 8 seconds. If TimeoutAfter throws, the catch
                    // removes the loading view directly so startup is not held up.
                    await t.TimeoutAfter(TimeSpan.FromSeconds(8));
                }
                catch (Exception exp)
                {
                    LogHelper.Info("获取电脑品牌信息超时");
                    if (startLoadingView != null)
                        gridRoot.Children.Remove(startLoadingView);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Info($"隐藏启动页发生异常,Message:{exp.Message}{exp.StackTrace}");
            }
        }


        /// <summary>
        /// OEM的服务端广告
        /// </summary>
        /// <returns></returns>
        private async Task ShowAD()
        {
            if (ServiceSystem.PCIsEvritra())
            {
            }
        }

        private void Instance_EventSystemExit(object sender, object e)
        {
            // Runs the task-based branch of SystemExit, which ends with Environment.Exit.
            SystemExit(true);
        }

        /// <summary>
        /// There are two exit paths. With runInTask, the SDK is destroyed synchronously on a pool
        /// thread and Environment.Exit(0) follows. Without it, the destroy call goes through
        /// AppService.DispatcherInvoke and the process is then killed.
        /// </summary>
        public void SystemExit(bool runInTask = false)
        {
            if (AppConfigHelper.ShowTestView)
            {
                FreeConsole();
            }

            if (runInTask)
            {
                Task.Run(() =>
                {
                    LogHelper.Info("SdkDestorySmlInterface-----start");
                    var ret = FreelinkService.Instance.SdkDestorySmlInterface();
                    LogHelper.Info("SdkDestorySmlInterface-----end" + ret.ToString());
                    // The dispatcher round trip only logs, and it holds the pool thread until the
                    // UI thread has run it.
                    this.Dispatcher.Invoke(() =>
                    {

                        LogHelper.Info("Environment.Exit-----start" + ret.ToString());
                    });
                    Environment.Exit(0);
                });
            }
            else
            {
                AppService.Instance.DispatcherInvoke(new Action(() =>
                {
                    LogHelper.Info("SdkDestorySmlInterface-----start");
                    int ret = FreelinkService.Instance.SdkDestorySmlInterface();
                    LogHelper.Info("SdkDestorySmlInterface-----end" + ret.ToString());
                }));
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// 窗口拖拽与数据文件路径信息获取
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window handle exists from SourceInitialized on, so the message hook and the
            // drag-drop setup are attached here.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);

            // WndProcDrop sees every message to the window before WPF handles it.
            if (source != null)
                source.AddHook(WndProcDrop);
            // In an elevated process, OLE drag-drop registration is revoked and the window accepts
            // files through DragAcceptFiles, so drops arrive as the WM_DROPFILES message handled
            // in WndProcDrop. Windows filters messages from lower-integrity processes such as
            // Explorer to an elevated window, and ChangeMessageFilter is called on the same
            // handle.
            bool administrator = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            if (administrator)
            {
                NativeMethods.RevokeDragDrop(source.Handle);
                NativeMethods.DragAcceptFiles(source.Handle, true);
                NativeMethods.ChangeMessageFilter(source.Handle);
            }
            base.OnSourceInitialized(e);
        }

        private IntPtr WndProcDrop(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The hook always returns zero and sets handled only for the close command, so every
            // other message still reaches WPF.
            switch ((WinMsg)msg)
            {
                case WinMsg.WM_POWERBROADCAST:
                    AppService.Instance.TraceWriteline($"系统状态变更:{wParam.ToInt32()}");
                    break;
                case WinMsg.WM_SYSCOMMAND:
                    // A close from the taskbar or system menu goes through the same view-model
                    // exit flow as the window's Closing. Setting handled keeps Windows from
                    // running its default close.
                    if (wParam.ToInt32() == NativeMethods.SC_CLOSE)
                    {
                        LogHelper.Info("接收到任务栏关闭程序的消息");
                        this.Dispatcher.Invoke(() =>
                        {
                            // The window is brought to the foreground before the exit flow starts.
                            WindowsAPIHelper.SetForegroundWindow(hwnd);
                        });

                        MainViewModel.Instance.SystemExit(async () =>
                        {
                            await CloseApplication();
                        });

                        handled = true;
                    }
                    break;
                case WinMsg.WM_MOUSEMOVE:
                    break;
                case WinMsg.WM_NCMOUSEMOVE:
                    break;
                case WinMsg.WM_MOVING:
                    break;
                case WinMsg.WM_MOVE:
                    break;
                case WinMsg.WM_DROPFILES:
                    // Passing 0xFFFFFFFF as the index makes DragQueryFile return the number of
                    // dropped files instead of a name.
                    uint filecount = NativeMethods.DragQueryFile(wParam, 0xFFFFFFFF, null, 0);
                    string[] filenames = new string[filecount];
                    for (uint i = 0; i < filecount; i++)
                    {
                        // Each name is read into a 260-character buffer. A zero return leaves that
                        // array slot null.
                        StringBuilder fileName = new StringBuilder(260);
                        uint charCount = NativeMethods.DragQueryFile(wParam, i, fileName, fileName.Capacity);
                        if (charCount != 0)
                            filenames[i] = fileName.ToString();
                    }
                    POINT p;
                    NativeMethods.DragQueryPoint(wParam, out p);
                    // DragFinish frees the drop handle, so it must come after every DragQueryFile
                    // call.
                    NativeMethods.DragFinish(wParam);
                    // Dropped files are forwarded only while a device is connected; otherwise the
                    // drop is ignored.
                    if (MainViewModel.Instance.VisibilityWifiConnect)
                    {
                        MainViewModel.Instance.DropFiles(filenames);

                    }
                    break;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// 窗口状态变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainView_StateChanged(object sender, EventArgs e)
        {
            // Other views receive the new window state through the messenger.
            WeakReferenceMessenger.Default.Send(new MainWindowStateChanged()
            {
                WindowState = this.WindowState
            });
            Task.Run(() =>
            {
                // When the window is minimized with no device connected, the device watcher is
                // stopped and clipboard polling is paused. Any other state restarts the watcher
                // and resumes polling, whether or not a device is connected. Minimizing while
                // connected therefore pauses nothing.
                Application.Current?.Dispatcher.Invoke(async () =>
                {
                    if (this.WindowState == WindowState.Minimized)
                    {
                        if (!MainViewModel.Instance.VisibilityWifiConnect)
                        {
                            FreelinkService.Instance.IntWatcher(false);
                            LogHelper.Info("暂停监听剪切板内容");
                            await _pauseCTS.PauseAsync();
                        }

                    }
                    else
                    {
                        if (!MainViewModel.Instance.VisibilityWifiConnect)
                        {

                        }
                        FreelinkService.Instance.IntWatcher(true);
                        LogHelper.Info("恢复监听剪切板内容");
                        await _pauseCTS.ResumeAsync();
                    }
                });
            });
        }

        /// <summary>
        /// 首次引导页退出
        /// </summary>
        private void OOBEUC_EventPageExit(object sender, object e)
        {
            // The handler is removed before the guide goes away. The update check then runs,
            // because MainView_Loaded checks for updates only when the guide has already been
            // completed.
            oobeUC.EventPageExit -= OOBEUC_EventPageExit;
            gridRoot.Children.Remove(oobeUC);
            CheckUpdate();
        }

        /// <summary>
        /// 首次引导页关闭窗口
        /// </summary>
        private void OOBEUC_EventWindowClose(object sender, object e)
        {
            // Closing from the guide uses the same view-model close command as the main window.
            MainViewModel.Instance.CommandClose.Execute(null);
        }

        /// <summary>
        /// 首次引导页最小化窗口
        /// </summary>
        private void OOBEUC_EventWindowMin(object sender, object e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        private void InitPage()
        {
            // InitPage is called once from MainView_Loaded on the UI thread, so the
            // Dispatcher.Invoke calls below run inline.
            LogHelper.Info("开始监听剪切板");
            MonitorClipboard(_pauseCTS.Token, _monitorCTS.Token);
            LogHelper.Info("开始监听剪切板成功");

            MainViewModel.Instance.EventSettingPageChange += MainWindow_EventSettingPageChange;
            MainViewModel.Instance.EventSystemExit += Instance_EventSystemExit;
            MainViewModel.Instance.BlueLoaded += Instance_BlueLoaded;

            // On first run, the guide is layered over gridRoot and the splash ad flag is turned
            // off.
            if (!ServiceJson.OOBEIsExists())
            {
                this.Dispatcher.Invoke(() =>
                {
                    oobeUC = new OOBEUC();
                    oobeUC.EventWindowMin += OOBEUC_EventWindowMin;
                    oobeUC.EventWindowClose += OOBEUC_EventWindowClose;
                    oobeUC.EventPageExit += OOBEUC_EventPageExit;
                    gridRoot.Children.Add(oobeUC);
                    MainViewModel.Instance.VisibilitySPLASHAd = false;
                });
            }

            this.Dispatcher.Invoke(() =>
            {
                // The SDK draws into the cast window's video panel, so it exists before the SDK starts.
                castWindow = new View.CastDesktop.CastWindow(5000);
                castWindow.Show();
                // The smart-control window is created and then hidden before the pages, so its
                // Load event can pass its video handle to the SDK.
                CreateSmartControlWindow();
                prepareCastView = new PrepareCastView();
                homePageView = new HomePageView();
                // Both pages are added, and ShowDevicePage keeps exactly one of them visible.
                gridContent.Children.Add(homePageView);
                gridContent.Children.Add(prepareCastView);
                ShowDevicePage();
                // The page switch follows every change of VisibilityWifiConnect. The P2P reminder
                // opens each time ShowP2PRemind is raised as true, with Android as the device type
                // when nothing is selected.
                MainViewModel.Instance.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(MainViewModel.VisibilityWifiConnect))
                    {
                        ShowDevicePage();
                    }
                    else if (e.PropertyName == nameof(MainViewModel.ShowP2PRemind) && MainViewModel.Instance.ShowP2PRemind)
                    {
                        AppService.Instance.DispatcherInvoke(() => new WindowDialogP2PRemind(MainViewModel.Instance.SelectItem?.devicetype ?? Enums.DeviceType.Android).Show());
                    }
                };
            });

            this.Closing += MainView_Closing;

            this.Dispatcher.Invoke(() =>
            {
                Application.Current.Exit += MainViewModel.Instance.Current_Exit;
                // RegisterAll subscribes this window to every IRecipient message type it
                // implements. Messages sent before this point are not received.
                WeakReferenceMessenger.Default.RegisterAll(this);
            });
        }

        /// <summary>
        /// 桌面投屏窗口加载完成
        /// </summary>
        private void SmartControlWindow_Load(object sender, EventArgs e)
        {
            // Each new smart-control window passes its own video handle to the SDK, including
            // windows recreated after a close.
            SmartControlSDKService.Instance.Init(smartControlWindow.VideoHandle);
        }

        /// <summary>
        /// 页面加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The banner ads are requested before InitPage, so a slow request delays the page
                // setup.
                if (ServiceSystem.ShowSPlashAndBannerAD())
                {
                    //请求广告
                    List<BannerAD> ads = await ServiceHttp.GetADFromGALRORA();
                    MainViewModel.Instance.BannerADs = ads;
                }

                InitPage();
            }
            catch (Exception exp)
            {
            }

            //初始化事件线程执行时触发
            Task t = Task.Run(async () =>
            {
            });

            // The continuation starts three independent pool tasks: the splash ad, the native ad
            // with device watching, and the startup checks with SDK setup.
            t.ContinueWith(t =>
            {
                _ = Task.Run(() =>
               {
                   if (MainViewModel.Instance.IsCanShowSPLASHAd())
                   {
                       LudpService.Instance.ActionAD1003();
                       MainViewModel.Instance.VisibilitySPLASHAd = true;
                   }
                   else
                   {
                   }
               });

                _ = Task.Run(async () =>
                 {
                     try
                     {
                         if (MainViewModel.Instance.IsCanShowNATIVEAd())
                         {
                             LudpService.Instance.ActionAD1009();
                             MainViewModel.Instance.VisibilityNATIVEAd = true;
                         }
                         else
                         {

                         }

                         LogHelper.Info("DeviceWatcherH Start");
                         // Device watching gets up to 5 seconds. If the device list is still empty
                         // after that, the no-device view opens, owned by this window.
                         await Task.WhenAny(DeviceWatcherH.Start(), Task.Delay(5000));
                         LogHelper.Info("DeviceWatcher 完成事件触发");
                         if (MainViewModel.Instance.DeviceList.Count == 0)
                         {
                             this.Dispatcher.Invoke(() => new NoDeviceView { Owner = this }.Show());
                         }
                     }
                     catch
                     {

                     }
                 });

                _ = Task.Run(async () =>
                 {
                     try
                     {
                         LudpService.Instance.ActionM1001();
                         LudpService.Instance.ActionL1000("3");
                         // The network check runs first, then the Wi-Fi Direct check. Both are
                         // registered to run again through AddWiFiDirectStartAPCheckAction.
                         CheckBeforeStart();
                         CheckWiFiDirectBeforeStart();
                         LogHelper.Info("检查 AP");
                         MainViewModel.Instance.AddWiFiDirectStartAPCheckAction((s) =>
                         {
                             CheckBeforeStart();
                             CheckWiFiDirectBeforeStart();
                         });
                     }
                     catch (Exception exp)
                     {
                         LogHelper.Info($"发生异常{exp.Message}{exp.StackTrace}");
                     }
                     finally
                     {
                         LogHelper.Info("初始化SDK");
                         // The SDK is set up in finally, so it starts even when the checks throw.
                         // CheckWiFiDirectBeforeStart is async void and not awaited, so this can
                         // begin before it finishes.
                         await MainViewModel.Instance.InitCastSdk();
                     }
                 });

            });

            // When the guide is already complete, the update check is queued here; otherwise
            // OOBEUC_EventPageExit runs it.
            if (ServiceJson.OOBEIsExists())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CheckUpdate();
                }));
            }

            //#监听系统电源模式事件
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            ActivateWindow();
        }

        private void ActivateWindow()
        {
            // Setting Topmost briefly raises the window above others, and clearing it afterwards
            // keeps the window from staying always-on-top.
            this.Topmost = true;
            this.Activate();
            this.Topmost = false;
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    break;
                case PowerModes.Suspend:
                    break;
            }
        }

        /// <summary>
        /// 版本升级
        /// </summary>
        public async void CheckUpdate()
        {
            try
            {
                SettingsModel setting = SettingsService.Instance.GetUserSettings();
                // The check runs only when update tips are on and the saved date differs from
                // today in yyyy-MM-dd form. The date is saved only when an update was found, so
                // days without one check again on every call.
                if (setting.LastUpdateTime != System.DateTime.Today.ToString("yyyy-MM-dd") && setting.IsUpdateTip == 1)
                {
                    // Awaited, so the window stays responsive while the server answers.
                    UpdateEventHandle result = await VersionUpdateService.Instance.CheckUpdate();
                    // No update means no prompt and no saved date.
                    if (!result.isUpdate)
                        return;

                    LudpService.Instance.ActionUP1001("2");
                    VersionUpdateService.Instance.ShowUpdateInfo(result);
                    setting.LastUpdateTime = System.DateTime.Today.ToString("yyyy-MM-dd");
                    setting.IsUpdateTip = 1;
                    SettingsService.Instance.SaveSettings(setting);
                }
            }
            catch
            {
            }
        }

        private void MainWindow_Activated(object sender, EventArgs e)
        {
            // Each activation puts the window back in the taskbar.
            this.ShowInTaskbar = true;
            AppService.Instance.TraceWriteline("窗口激活");
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The resize mode is set to NoResize for the length of the drag and restored
                // afterwards. DragMove returns only when the mouse button is released.
                var currentResizeMode = this.ResizeMode;
                if (this.ResizeMode != ResizeMode.NoResize)
                {
                    this.ResizeMode = ResizeMode.NoResize;
                }
                this.UpdateLayout();
                this.DragMove();
                if (this.ResizeMode != currentResizeMode)
                {
                    this.ResizeMode = currentResizeMode;
                }
                this.UpdateLayout();
            }
        }

        private void ToggleButtonImageSet_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel.Instance.CommandSettings.Execute(null);
        }

        /// <summary>
        /// Shows the page over the main window (Type 1), or takes it away (Type 0).
        /// </summary>
        private void MainWindow_EventSettingPageChange(object sender, EventArgsSetItem e)
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                // Only Type 1 with a page shows the host. Anything else, such as Type 1 with a
                // null page, empties and collapses it.
                bool show = e.Type == 1 && e.Page != null;
                pageHost.Content = show ? e.Page : null;
                pageHost.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        public void Receive(OpenSettingPageEvent message)
        {
            // A new settings page is built each time, so no page state carries over between
            // openings.
            AppService.Instance.DispatcherInvoke(() => MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new SettingsPage())));
        }

        public void Receive(OpenHelpCenterEvent message)
        {
            AppService.Instance.DispatcherInvoke(() => MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new View.Settings.HelpCenterView())));
        }

        /// <summary>
        /// A page asks to close; going back to the settings shows them again.
        /// </summary>
        public void Receive(CloseSubViewEventHandle message)
        {
            // Asking to go back to the settings builds a new settings page; any other target hides
            // the page host.
            AppService.Instance.DispatcherInvoke(() => MainViewModel.Instance.ShowSetPage(message.NavigateTo == ChildPage.Setting
                ? new EventArgsSetItem(1, new SettingsPage())
                : new EventArgsSetItem(0, null)));
        }

        public void Receive(MemberEventHandle message)
        {
            AppService.Instance.DispatcherInvoke(() => MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new MemberView(message.MemberType))));
        }

        /// <summary>
        /// The home page while no device is connected, the connected page while one is.
        /// </summary>
        private void ShowDevicePage()
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                // Connected shows the prepare-cast page and hides the home page; disconnected does
                // the reverse.
                bool connected = MainViewModel.Instance.VisibilityWifiConnect;
                homePageView.Visibility = connected ? Visibility.Collapsed : Visibility.Visible;
                prepareCastView.Visibility = connected ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        /// <summary>
        /// 托盘图标初始化
        /// </summary>
        private void trayIcon_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 托盘图标设置功能
        /// </summary>
        private void MenuOpen_Click_Set(object sender, RoutedEventArgs e)
        {

            // Settings opens through the view-model command, and a minimized window is restored so
            // the page can be seen.
            LudpService.Instance.ActionTP1002();
            MainViewModel.Instance.CommandSettings.Execute(null);


            //如果是隐藏状态，直接开启显示
            if (App.Current.MainWindow.WindowState == WindowState.Minimized)
            {
                App.Current.MainWindow.Show();
                App.Current.MainWindow.WindowState = WindowState.Normal;
                App.Current.MainWindow.Activate();
            }
        }

        /// <summary>
        /// 托盘图标打开功能
        /// </summary>
        private void MenuOpen_Click_Open(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionTP1001();
            App.Current.MainWindow.Show();
            App.Current.MainWindow.WindowState = WindowState.Normal;
            App.Current.MainWindow.Activate();
        }

        /// <summary>
        /// 托盘图标退出功能
        /// </summary>
        private void MenuExit_Click_Exit(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionTP1003();
            // Close goes through MainView_Closing and so through the full exit flow.
            Close();
        }

        /// <summary>
        /// 托盘菜单打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trayIcon_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            LudpService.Instance.ActionTP1000();
        }

        /// <summary>
        /// 托盘菜单关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trayIcon_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            LudpService.Instance.ActionTP1000();
        }

        /// <summary>
        /// 鼠标进入设置内容
        /// </summary>
        private void butWindowInfo_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// 获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking anywhere on the window moves focus to tbFocus, which takes it away from any
            // input box.
            tbFocus.Focus();
        }


        public void Receive(CodeInputBoxDisableFocusEvent message)
        {
            //取消输入框聚焦
            AppService.Instance.DispatcherInvoke(() =>
            {
                tbFocus.Focus();
            });
        }

        public void Receive(OpenCopyPastePageEvent message)
        {
            MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new CopyPasteView()));
        }

        /// <summary>
        /// 移动端共享复制的内容过来
        /// </summary>
        /// <param name="message"></param>
        public void Receive(ReceiveCopyPasteEvent message)
        {
            // lastChangeText is set before the clipboard is written, so the next poll finds the
            // same text and does not offer it back to the phone.
            lastChangeText = message.CopyPasteContent;
            this.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    Clipboard.SetDataObject(message.CopyPasteContent);
                }
                catch (Exception exp)
                {
                    LogHelper.Info($"接受到移动端的复制粘贴内容，设置剪切板时发生异常");
                }
            });

            // The toast uses the single-line ToastText01 template, whose first text element
            // receives the message with the sending device's name.
            XmlDocument toastXml = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastText01);
            XmlNodeList nodes = toastXml.GetElementsByTagName("text");
            nodes[0].AppendChild(toastXml.CreateTextNode($"来自【{message.DeviceName}】的剪贴板内容已共享给您, 打开享屏获取"));

            ToastNotification toast = new ToastNotification(toastXml);

            ToastNotificationManager.CreateToastNotifier("享屏-智能剪切板").Show(toast);

        }

        /// <summary>
        /// 移动端返回分享内容的事件
        /// </summary>
        /// <param name="message"></param>
        public void Receive(ShareCopyPasteResponseEvent message)
        {
            try
            {
                // On success, the clipboard and lastChangeText are both cleared on the UI thread.
                // On failure, only lastChangeText is reset, so the next poll offers the same text
                // again. For example, a failed share of "abc" is prompted again within about a
                // second.
                if (message.Success)
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        Clipboard.SetDataObject("");
                        lastChangeText = "";
                    });
                }
                else
                {
                    lastChangeText = "";
                }
            }
            catch (Exception exp)
            {
                LogHelper.Error($"接受到移动端的复制粘贴响应发生异常" + exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// 设备断开连接之后回到默认页面
        /// </summary>
        /// <param name="message"></param>
        public void Receive(Device_Exit_Cmd_Event message)
        {
            // Scrolling runs directly on the UI thread and through BeginInvoke from any other
            // thread.
            if (this.Dispatcher.CheckAccess())
            {
                scrollViewerContent.ScrollToTop();
            }
            else
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    scrollViewerContent.ScrollToTop();
                });
            }
        }

        public void Receive(PauseCopypasteEvent message)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (windowDialogShareCopyPaste != null)
                {
                    // clearCopypaste is set to false before closing, so the decline branch in
                    // MonitorClipboard keeps the clipboard contents.
                    clearCopypaste = false;
                    windowDialogShareCopyPaste.Close();
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    if (windowDialogShareCopyPaste != null)
                    {
                        clearCopypaste = false;
                        windowDialogShareCopyPaste.Close();
                    }

                });
            }
        }



        /// <summary>
        /// 检查wifi开关
        /// </summary>
        private void CheckBeforeStart()
        {
            // Network or IP errors show a prompt whose retry runs this check again and whose exit
            // ends the app. A Wi-Fi radio status shows the open-WLAN prompt, None hides it, and an
            // unsuccessful check changes nothing.
            BizResult<NetworkCheckStatus> networkCheckResult = NetworkInterfaceService.CheckNetwork();
            if (networkCheckResult.Success)
            {
                if (networkCheckResult.Result == NetworkCheckStatus.NetworkError)
                {
                    MainViewModel.Instance.ShowWindowYesOrNo("网络检测异常：\r\n 享屏未能检测到有效的网络地址，这可能是由于无线网卡或有线网卡出现问题造成的，请检查确认", "重试", "退出", () =>
                    {
                        CheckBeforeStart();
                    }, () =>
                    {
                        Instance_EventSystemExit(null, null);
                    });
                }
                else if (networkCheckResult.Result == NetworkCheckStatus.IPAddressError)
                {
                    MainViewModel.Instance.ShowWindowYesOrNo("享屏检测到您的设备无法获取 IP 地址，这可能导致您无法正常使用，您可以尝试以下步骤来解决问题：\r\n1、重新启动您的Wi-Fi开关\r\n2、检查您的网络连接是否正常\r\n3、重启您的电脑\r\n4、如果问题仍然存在，请参阅我们的帮助文档或联系技术支持", "重试", "退出", () =>
                    {
                        CheckBeforeStart();
                    }, () =>
                    {
                        Instance_EventSystemExit(null, null);
                    });
                }
                else if (networkCheckResult.Result == NetworkCheckStatus.WiFiNetworkRadio)
                {
                    MainViewModel.Instance.VisibilityOpenWLAN = true;
                }
                else if (networkCheckResult.Result == NetworkCheckStatus.None)
                {
                    MainViewModel.Instance.VisibilityOpenWLAN = false;
                }
                else
                {

                }
            }
        }

        //检查wifiDirectAP
        private async void CheckWiFiDirectBeforeStart()
        {
            // The P2P reminder is raised when Wi-Fi Direct fails to start or reports false.
            // Setting it to true opens the reminder through the PropertyChanged handler in
            // InitPage.
            BizResult<bool> wifiDirectResult = await MainViewModel.Instance.WiFiDirectStart();
            if (wifiDirectResult.Success)
            {

                MainViewModel.Instance.ShowP2PRemind = wifiDirectResult.Result ? false : true;
            }
            else
            {
                MainViewModel.Instance.ShowP2PRemind = true;
            }
        }




        /// <summary>
        /// The console is allocated only when the test view setting is on, in the constructor, and
        /// is freed in SystemExit.
        /// </summary>
        [DllImport("Kernel32")]
        public static extern void AllocConsole();
        [DllImport("Kernel32", SetLastError = true)]
        public static extern void FreeConsole();


        /// <summary>
        /// wlan
        /// </summary>
        /// <param name="message"></param>
        public void Receive(OpenWLANEvent message)
        {

        }

        /// <summary>
        /// The smart control ended: a window still showing it closes.
        /// </summary>
        public void Receive(Model.EventHandles.SmartControlEvent.StopSmartControlEvent message)
        {
            Dispatcher.BeginInvoke(() =>
            {
                // Only a window that is still open and visible is closed. Its FormClosed handler
                // then creates a new hidden window.
                if (!smartControlWindow.IsDisposed && smartControlWindow.Visible)
                {
                    smartControlWindow.Close();
                }
            });
        }

        /// <summary>
        /// 创建桌面投屏控制窗口
        /// </summary>
        private void CreateSmartControlWindow()
        {
            smartControlWindow = new View.CastDesktop.SmartControlWindow();
            int workHeight = (int)SystemParameters.WorkArea.Height;
            // halfSpace is half of the work area left over beside the form's current height. For
            // example, a 1040-pixel work area and a 300-pixel form give 370.
            int halfSpace = (workHeight - smartControlWindow.Height) / 2;
            smartControlWindow.Left = 5000;
            smartControlWindow.Height = halfSpace;
            smartControlWindow.Load += SmartControlWindow_Load;
            // Closing destroys its decoder, so the next smart control gets a new window.
            smartControlWindow.FormClosed += (s, e) => Dispatcher.BeginInvoke(CreateSmartControlWindow);
            // Showing the form triggers its Load event, which passes its video handle to the SDK;
            // the form is then hidden until a smart control uses it.
            smartControlWindow.Show();
            smartControlWindow.Visible = false;
            // The final size is 1920 by 1120, set after the form has been hidden.
            smartControlWindow.Width = 1920;
            smartControlWindow.Height = 1120;
        }
    }
}
