/*
 * Overlays a window, owned by a native parent window, that shows lock, password, reconnect,
 * loading, audio-warning and HID-control panels, and it follows the bounds sent in
 * CastWindowPositionChangedEvent. Input comes from MainViewModel events subscribed in the
 * constructor and from WeakReferenceMessenger messages registered once the window has loaded. Lock
 * handling runs through Instance_EventScreenLock: it stores the last reported lock state in the
 * int field state and the resulting mode in ScreenStatus, and other handlers read ScreenStatus to
 * decide whether the lock page must stay up. The window is mostly shown and hidden by setting
 * Opacity to 0 or 1 rather than through Visibility. A lock state changes the screen only while
 * hidConnect is true.
 */
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Model.EventHandles.CastWindowEvent;
using ValvaTo.Model.EventHandles.CmdEvent;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace ValvaTo
{
    public partial class CostLockWindow : Window, IRecipient<ShowCastHidEvent>, IRecipient<ShowBLEViewEvent>, IRecipient<ShowCastMsgViewEvent>,
        IRecipient<Android_Video_Size_Event>, IRecipient<CastWindowPositionChangedEvent>, IRecipient<ShowCastAudioEvent>, IRecipient<ShowCastAudioWarnEvent>,
        IRecipient<CastWindowActivateEvent>, IRecipient<Device_Lock_Event>, IRecipient<CastExitEvent>, IRecipient<RequestHidControl_Event>,
        IRecipient<Device_A2dp_SUCCESSED_Event>, IRecipient<Device_Hid_SUCCESSED_Event>, IRecipient<Device_Hid_DISCONNECT_Event>
    {
        IntPtr formHandle;
        Window? IndicatorWnd;   //指示小窗
        ScreenStatus ScreenStatus;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parentHandle">所有者窗口句柄</param>
        public CostLockWindow( IntPtr parentHandle)
        {
            // The owner is set before the native window exists, so Windows keeps this window above
            // its owner and hides it when the owner is minimized.
            WindowInteropHelper interopHelper = new WindowInteropHelper(this);
            interopHelper.Owner = parentHandle;
            InitializeComponent();
            Loaded += CostLockWindow_Loaded;
            MainViewModel.Instance.EventSocketActiveError += Instance_EventSocketActiveError;
            MainViewModel.Instance.EventSocketActiveOk += Instance_EventSocketActiveOk;
            MainViewModel.Instance.EventCostExit += ReSet;
            MainViewModel.Instance.EventDeviceScreenInfoRefreshed += Instance_EventDeviceScreenInfoRefreshed;
            MainViewModel.Instance.EventAirplayDecoder += Instance_EventAirplayDecoder;
            MainViewModel.Instance.EventStartCostWorkingArea += Instance_EventStartCostWorkingArea;
            MainViewModel.Instance.EventAndroidDecoder += Instance_EventAndroidDecoder;
            // ReSet queues its work on the dispatcher, so the panels are collapsed and Opacity set
            // to 0 only after the constructor returns. The window therefore starts transparent
            // until a lock, HID or init event enables it.
            ReSet(null, null);
            ScreenStatus = ScreenStatus.Unlock;
            DataContext = MainViewModel.Instance;
            ShowInTaskbar = false;
            base.Deactivated += CostLockWindow_Deactivated;
        }

        public void ShowActivate()
        {
            // Activation is queued rather than run inline, so this can be called from any thread;
            // it returns before the window is actually activated.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Activate();
            }));
        }

        private void CostLockWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Registration happens on Loaded, so messenger messages sent before the window loads
            // are not received. RegisterAll subscribes every IRecipient interface this class
            // implements.
            WeakReferenceMessenger.Default.RegisterAll(this);
            ShowInTaskbar = false;
            // The native handle is only available once the window has been created, which is why
            // this runs here and not in the constructor.
            WindowsAPIHelper.HideInTaskBarAndAltTab(new WindowInteropHelper(this).Handle);
        }

        private void CostLockWindow_Deactivated(object? sender, System.EventArgs e)
        {
        }

        private void Instance_EventAndroidDecoder(object? sender, object e)
        {
            // A decoded frame arriving while the reconnect panel is up counts as a recovered
            // connection. The socket-ok handler then restores the stored lock state and hides the
            // panel.
            if (gridNetError.Visibility == Visibility.Visible)
            {
                Instance_EventSocketActiveOk(null, 0);
            }
            gridLoading.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// These values are used directly as WPF device-independent units, unlike SetBounds, which
        /// converts physical pixels by the DPI scale.
        /// </summary>
        public void ChangePosition(Point newPosition)
        {
            this.Left = newPosition.X;
            this.Top = newPosition.Y;
        }

        public void ChangeSize(Point newSize)
        {
            this.Width = newSize.X;
            this.Height = newSize.Y;
        }

        private void CostLockWindow_Activated(object sender, System.EventArgs e)
        {
        }
        private void Instance_EventStartCostWorkingArea(object sender, bool e)
        {
            // Both branches show the loading panel. Only the true branch also makes the window
            // opaque, so with false the spinner stays unseen while Opacity is 0.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                if (e)
                {
                    this.Activate();
                    bdControl.Visibility = Visibility.Collapsed;
                    SetEnable();
                    gridLoading.Visibility = Visibility.Visible;
                }
                else
                {
                    gridLoading.Visibility = Visibility.Visible;
                }
            });
        }

        private void Instance_EventAirplayDecoder(object? sender, object e)
        {
            if (gridLoading.IsVisible)
            {
                gridLoading.Visibility = Visibility.Collapsed;
            }
            if (gridNetError.Visibility == Visibility.Visible)
            {
                Instance_EventSocketActiveOk(null, 0);
            }

            // A stored Home state replays the lock logic with EXIT_APP_PROCESS once AirPlay frames
            // arrive.
            if (state == (int)ScreenStatus.Home)
            {
                // Instance_EventScreenLock stores its argument in state before checking
                // hidConnect. This call therefore replaces Home, and later decoder events skip
                // this branch, unless SelectItem is null.
                Instance_EventScreenLock(null, (int)ScreenStatus.EXIT_APP_PROCESS);
            }
        }

        private void Instance_EventDeviceScreenInfoRefreshed(object? sender, DeviceCastMsgInfo e)
        {
            // DeviceType.IOS devices get a 140 bottom margin for the password page; all others get
            // 40.
            if (MainViewModel.Instance.VisibilityIsIOS)
            {
                gridPassWordPage.Margin = new Thickness(0, 0, 0, 140);
            }
            else
            {
                gridPassWordPage.Margin = new Thickness(0, 0, 0, 40);
            }

            // Every screen-info refresh, including the one forwarded from
            // Android_Video_Size_Event, makes the overlay transparent until a lock or HID event
            // enables it again.
            SetDisable();
        }

        private void Instance_EventSocketActiveOk(object? sender, int e)
        {
            // For DeviceType.IOS the overlay is just hidden. Other devices replay the last stored
            // state, so a lock page shown before the connection dropped comes back. With the
            // default EXIT_APP_PROCESS state, the replay only hides the window.
            if (MainViewModel.Instance.SelectItem.devicetype == DeviceType.IOS)
            {
                SetDisable();
            }
            else
            {
                Instance_EventScreenLock(null, state);
            }
            gridNetError.Visibility = Visibility.Collapsed;
        }

        private void ReSet(object? sender, object e)
        {
            // Subscribed to EventCostExit and called from the constructor. It returns every panel
            // to collapsed, clears the password and resets state to EXIT_APP_PROCESS, so the next
            // session starts from the unlocked, transparent mode.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                gridLoading.Visibility = Visibility.Collapsed;
                gridBackLock.Visibility = Visibility.Collapsed;
                gridLockPage.Visibility = Visibility.Collapsed;
                gridNetError.Visibility = Visibility.Collapsed;
                gridPassWordPage.Visibility = Visibility.Collapsed;
                bdControl.Visibility = Visibility.Collapsed;
                buttonPasswordBox.Password = null;

                isFirstCmd = true;
                SetDisable();
                state = (int)ScreenStatus.EXIT_APP_PROCESS;
            });
        }

        [DllImport("user32")]
        private static extern bool SetWindowPos(IntPtr hWnd,IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        /// <summary>
        /// Fills a 256-byte array with the current state of every virtual key, so ToUnicode can
        /// apply Shift and Caps Lock.
        /// </summary>
        [DllImport("user32")]
        private static extern bool GetKeyboardState(byte[] lpKeyState);

        /// <summary>
        /// Returns how many characters the key produced with the given key state: 0 for none, a
        /// negative value for a dead key, and more than 1 when several characters come out.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Unicode)]
        private static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState, [Out] char[] pwszBuff, int cchBuff, uint wFlags);

        private void Grid_PreviewMouseLeftButtonDown_CloseCost(object sender, MouseButtonEventArgs e)
        {
            // Clicking the close area of the reconnect panel drops the socket through the view
            // model.
            MainViewModel.Instance.ClostSocket();
        }
        private void Instance_EventSocketActiveError(object? sender, int e)
        {
            Task.Run(() =>
            {
                Application.Current?.Dispatcher.BeginInvoke(() =>
                {
                    // SetEnable runs only when the panel first becomes visible. Repeated error
                    // ticks just refresh the countdown text.
                    if (!gridNetError.IsVisible)
                    {
                        SetEnable();
                        gridNetError.Visibility = Visibility.Visible;
                    }
                    // ZIndex only orders siblings within the same panel. 10000000 keeps the
                    // reconnect panel above the other overlays but below the audio warning, which
                    // uses int.MaxValue.
                    Panel.SetZIndex(gridNetError, 10000000);
                    // e is counted down from 31, so e = 1 shows 30s and e = 31 shows 0s.
                    textNetError.Text = "重连中，请稍后...(" + (31 - e).ToString() + "s)";
                });
            });
        }

        private void Button_Click_ClosePassWordPage(object sender, RoutedEventArgs e)
        {
            // Only the password panel is collapsed; Opacity and the lock panels are left as they
            // are.
            gridPassWordPage.Visibility = Visibility.Collapsed;
        }

        private void buttonPasswordBox_FocusableChanged(object sender, RoutedEventArgs e)
        {
            if (MainViewModel.Instance.SelectItem.devicetype == DeviceType.IOS)
            {
            }
            else
            {

            }
        }

        private void buttonPasswordBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainViewModel.Instance.SelectItem.devicetype == DeviceType.IOS)
            {
                if (buttonPasswordBox.Password.Length < 1)
                {
                }
            }
            else
            {

            }
        }

        private void gridLockPage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Other listeners learn that the lock overlay was clicked. Then the backdrop is
            // removed and a Space key down/char/up sequence goes to the cast window. For Space the
            // virtual key 0x20 is also the space character, so the same value serves as WM_CHAR's
            // character.
            WeakReferenceMessenger.Default.Send(new CastLockWindowClickEvent());
            gridBackLock.Visibility = Visibility.Collapsed;

            var navKey = KeyInterop.VirtualKeyFromKey(Key.Space);
            SendMessage(FreelinkService.hWnd, WM_KEYDOWN, navKey, 0);
            SendMessage(FreelinkService.hWnd, WM_CHAR, navKey, 0);
            SendMessage(FreelinkService.hWnd, WM_KEYUP, navKey, 0);
            if (MainViewModel.Instance.SelectItem.devicetype == DeviceType.IOS)
            {
            }
            else
            {

            }

            //密码页面第一次加载
            Task.Run(() =>
            {
                // The background thread waits 1 s before the password page is queued onto the UI
                // thread. BeginInvoke returns at once, so SdkOnHome can run before the page
                // actually appears.
                Thread.Sleep(1000);
                Application.Current?.Dispatcher.BeginInvoke(() =>
                {
                    if (MainViewModel.Instance.HasPassword)
                    {
                        gridPassWordPage.Visibility = Visibility.Visible;
                        buttonPasswordBox.Password = null;
                    }
                });
                FreelinkService.Instance.SdkOnHome();
            });
        }

        private void Border_PreviewMouseLeftButtonDown_IOS(object sender, MouseButtonEventArgs e)
        {
            // For DeviceType.IOS, a click on this border makes the whole overlay transparent.
            if (MainViewModel.Instance.SelectItem.devicetype == DeviceType.IOS)
            {
                SetDisable();
            }
            else
            {

            }
        }

        private void Instance_EventScreenLock(object? sender, int state)
        {
            // With no selected device nothing is stored, so a later replay from the socket-ok
            // handler uses the previous state.
            if (MainViewModel.Instance.SelectItem == null)
            {
                return;
            }
            MainViewModel.Instance.CloseWindowYes();
            // The state is recorded before the hidConnect check. A lock change that arrives while
            // HID is off is remembered and applied when the socket-ok or decoder handlers replay
            // it.
            this.state = state;
            if (!hidConnect)
            {
                return;
            }
            if (MainViewModel.Instance.SelectItem.devicetype == DeviceType.IOS)
            {
                // For DeviceType.IOS only Lock and Unlock change the screen. Home and
                // EXIT_APP_PROCESS are stored but leave the window as it is.
                switch (state)
                {
                    case (int)ScreenStatus.Lock:
                        ShowWindow();
                        SetEnable();
                        gridBackLock.Visibility = Visibility.Visible;
                        gridLockPage.Visibility = Visibility.Visible;
                        gridNetError.Visibility = Visibility.Collapsed;
                        gridPassWordPage.Visibility = Visibility.Collapsed;
                        buttonPasswordBox.Password = null;
                        ScreenStatus = ScreenStatus.Lock;
                        break;
                    case (int)ScreenStatus.Unlock:
                        ShowWindow();
                        SetEnable();
                        //设备锁定时候展示   隐藏起来
                        gridLockPage.Visibility = Visibility.Collapsed;
                        // On unlock, the password page is shown only when the view model reports a
                        // password, so the user can enter it over the unlocked screen.
                        if (MainViewModel.Instance.HasPassword)
                        {
                            gridPassWordPage.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            gridPassWordPage.Visibility = Visibility.Collapsed;
                        }
                        ScreenStatus = ScreenStatus.Unlock;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (state)
                {
                    case (int)ScreenStatus.Lock:
                        ShowWindow();
                        SetEnable();
                        gridBackLock.Visibility = Visibility.Visible;
                        gridLockPage.Visibility = Visibility.Visible;
                        gridNetError.Visibility = Visibility.Collapsed;
                        gridPassWordPage.Visibility = Visibility.Collapsed;
                        gridLoading.Visibility = Visibility.Collapsed;
                        buttonPasswordBox.Password = null;
                        ScreenStatus = ScreenStatus.Lock;
                        break;
                    case (int)ScreenStatus.Unlock:
                        // Unlike the other cases, Unlock here makes the window transparent without
                        // updating ScreenStatus.
                        SetDisable();
                        break;
                    case (int)ScreenStatus.Home:
                        ShowWindow();
                        SetEnable();
                        gridLockPage.Visibility = Visibility.Visible;
                        gridBackLock.Visibility = Visibility.Collapsed;
                        gridNetError.Visibility = Visibility.Collapsed;
                        gridPassWordPage.Visibility = Visibility.Collapsed;
                        buttonPasswordBox.Password = null;
                        // Home shows the lock page without the dark backdrop, yet records
                        // ScreenStatus.Lock. Handlers that check ScreenStatus then keep the page
                        // in front.
                        ScreenStatus = ScreenStatus.Lock;
                        break;
                    case (int)ScreenStatus.EXIT_APP_PROCESS:
                        SetDisable();
                        ScreenStatus = ScreenStatus.Unlock;
                        break;
                    default:
                        break;
                }
            }
        }

        private void buttonPasswordBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Auto-repeated key events are ignored, so a held key forwards at most one character.
            if (e.IsRepeat)
            {
                return;
            }
            // Numpad digits are mapped to top-row digits so ToUnicode sees the main key. For
            // example, NumPad5 becomes D5, virtual key 0x35, typed as '5'.
            Key key = ConverKeyPadNumToKeyboardNum(e.Key);
            int wParam = KeyInterop.VirtualKeyFromKey(key);
            // Only WM_CHAR is forwarded here, with no keydown or keyup, because the password box
            // needs just the typed character: the key's character as Shift and Caps Lock make it.
            // Keys that type none, such as Shift, send nothing.
            var keyState = new byte[256];
            var typed = new char[2];
            // Anything other than exactly one character is dropped: dead keys, keys that type
            // nothing and keys that produce two characters.
            if (!GetKeyboardState(keyState) || ToUnicode((uint)wParam, 0, keyState, typed, typed.Length, 0) != 1)
            {
                return;
            }
            SendMessage(FreelinkService.hWnd, WM_CHAR, typed[0], 0);
        }
        public static int SendMessage(nint hWnd, int Msg, nint wParam, nint lParam)
        {
            // This does not call the Win32 SendMessage. It passes the message to the SDK,
            // narrowing wParam and lParam to Int32, and it returns 1 whatever the SDK does.
            FreelinkService.Instance.SdkSendUiMsg(hWnd, Msg, (Int32)wParam, (Int32)lParam);
            return 1;
        }

        /// <summary>
        /// 小键盘数字转平常的键盘数字
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private Key ConverKeyPadNumToKeyboardNum(Key key)
        {
            // Only NumPad0 to NumPad9 are translated; every other key is returned unchanged, e.g.
            // Key.A stays Key.A.
            switch (key)
            {
                case Key.NumPad0:
                    return Key.D0;
                case Key.NumPad1:
                    return Key.D1;
                case Key.NumPad2:
                    return Key.D2;
                case Key.NumPad3:
                    return Key.D3;
                case Key.NumPad4:
                    return Key.D4;
                case Key.NumPad5:
                    return Key.D5;
                case Key.NumPad6:
                    return Key.D6;
                case Key.NumPad7:
                    return Key.D7;
                case Key.NumPad8:
                    return Key.D8;
                case Key.NumPad9:
                    return Key.D9;
                default:
                    return key;

            }
        }

        /// <summary>
        /// 执行关闭逻辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            // While locked, only the HID control border is closed, so the lock page stays visible.
            // Otherwise the whole overlay goes transparent as well.
            if (ScreenStatus == ScreenStatus.Lock)
            {
                bdControl.Visibility = Visibility.Collapsed;
            }
            else
            {
                SetDisable();
                bdControl.Visibility = Visibility.Collapsed;
            }
        }

        public async void Receive(ShowCastHidEvent message)
        {
            try
            {
                // The delay comes from the message. Any exception from it or from the UI updates
                // is logged here, because an async void method has no caller to catch it.
                await Task.Delay(message.WaitTime);
                if (message.Show)
                {
                    // While locked, the control border is simply added over the lock page.
                    // Otherwise all lock panels are cleared first.
                    if (ScreenStatus == ScreenStatus.Lock)
                    {
                        bdControl.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        gridLockPage.Visibility = Visibility.Collapsed;
                        gridBackLock.Visibility = Visibility.Collapsed;
                        gridNetError.Visibility = Visibility.Collapsed;
                        gridPassWordPage.Visibility = Visibility.Collapsed;
                        bdControl.Visibility = Visibility.Visible;
                        SetEnable();
                        SetShowMethod();
                        // Setting Topmost to true and straight back to false brings the window to
                        // the front without leaving it permanently topmost.
                        this.Topmost = true;
                        this.Topmost = false;
                    }
                }
                else
                {
                    bdControl.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception exp)
            {
                LogHelper.Info($"Hid 消息处理发生异常,Message:{exp.Message},Stacktrace:{exp.StackTrace}"); 
            }

        }

        private void SetDisable()
        {
            // Opacity 0 hides the content while the window stays shown. Position and ownership are
            // kept, and SetEnable restores it without calling Show.
            this.Opacity = 0;
        }

        private void SetEnable()
        {
            this.Opacity = 1;
        }

        public void Receive(ShowBLEViewEvent message)
        {

            if (message.ShowBLE)
            {
                // A new view is created for each show message and added last to rootGrid, so it
                // draws above earlier siblings with the same ZIndex. The field keeps only this
                // latest instance for the hide branch.
                castBLEView = new View.CastRemindView.CastBLEView();
                castBLEView.VerticalAlignment = VerticalAlignment.Bottom;
                // While locked, the lock panels stay up and the view is placed over them.
                // Otherwise they are cleared and the window is made opaque.
                if (ScreenStatus == ScreenStatus.Lock)
                {

                }
                else
                {
                    //设备锁定时候展示   隐藏起来
                    gridLockPage.Visibility = Visibility.Collapsed;
                    gridBackLock.Visibility = Visibility.Collapsed;
                    gridNetError.Visibility = Visibility.Collapsed;
                    gridPassWordPage.Visibility = Visibility.Collapsed;
                    bdControl.Visibility = Visibility.Collapsed;
                    SetEnable();
                }

                this.rootGrid.Background = Brushes.Transparent;
                this.rootGrid.Children.Add(castBLEView);
                this.Activate();
            }
            else
            {
                if (castBLEView != null)
                {

                    if (this.rootGrid.Children.Contains(castBLEView))
                    {
                        this.rootGrid.Children.Remove(castBLEView);
                    }
                }
                // Hiding also switches SizeToContent back to Manual, so the window keeps the size
                // set by SetBounds.
                SizeToContent = SizeToContent.Manual;
            }
        }

        public void Receive(ShowCastMsgViewEvent message)
        {
            if (message.Show)
            {
                // Works like the BLE handler, but it does not activate the window when the view is
                // shown.
                castMsgView = new View.CastRemindView.CastMsgView();
                castMsgView.VerticalAlignment = VerticalAlignment.Bottom;
                if (ScreenStatus == ScreenStatus.Lock)
                {

                }
                else
                {
                    gridLockPage.Visibility = Visibility.Collapsed;
                    gridBackLock.Visibility = Visibility.Collapsed;
                    gridNetError.Visibility = Visibility.Collapsed;
                    gridPassWordPage.Visibility = Visibility.Collapsed;
                    bdControl.Visibility = Visibility.Collapsed;
                    SetEnable();
                }
                this.rootGrid.Background = Brushes.Transparent;
                this.rootGrid.Children.Add(castMsgView);
            }
            else
            {
                if (castMsgView != null)
                {

                    if (this.rootGrid.Children.Contains(castMsgView))
                    {
                        this.rootGrid.Children.Remove(castMsgView);
                    }
                }
                SizeToContent = SizeToContent.Manual;
            }
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        private void ShowWindow()
        {
            // Makes the window opaque, activates it and closes the HID control border, so the lock
            // panels shown next are not covered.
            SetShowMethod();
            //激活窗体   
            Activate();
            bdControl.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 安卓的设备截取图片大小信息
        /// </summary>
        /// <param name="message"></param>
        public void Receive(Android_Video_Size_Event message)
        {
            // Marks the session as casting, which is what allows the audio warning to be
            // dismissed. It then reuses the screen-info handler, which hides the overlay.
            currentCastStatus = CastStatus.Casting;
            Instance_EventDeviceScreenInfoRefreshed(this, message.DeviceScreen);
        }

        private void btnCloseAudioWarn_Click(object sender, RoutedEventArgs e)
        {
            // The warning can be closed only while casting. Its ZIndex is reset to 0 so it no
            // longer outranks the reconnect panel.
            if (currentCastStatus == CastStatus.Casting)
            {
                gridAudioWarn.Visibility = Visibility.Collapsed;
                Panel.SetZIndex(gridAudioWarn, 0);
            }
        }

        /// <summary>
        /// Holds the enum default until Android_Video_Size_Event sets Casting or Device_Init_Event
        /// sets Device_Init.
        /// </summary>
        CastStatus currentCastStatus;
        public void ShowHidMsg()
        {
            // Unlike the other places, Topmost is left true here, and Opacity is not changed.
            this.Topmost = true;
            bdControl.Visibility = Visibility.Visible;
        }
        public void Receive(CastWindowPositionChangedEvent message)
        {
            // Incoming sizes are physical pixels. RenderSize is set four units narrower, and
            // SetBounds then converts the same values by DPI.
            this.RenderSize = new Size(message.Width - 4, message.Height);
            SetBounds(message.Left, message.Top, message.Width, message.Height, message.CastWindowPtr);
        }
        /// <summary>
        /// 本窗体句柄
        /// </summary>
        IntPtr _handle = IntPtr.Zero;
        /// <summary>
        /// 依据传入参数调整本窗体的位置和大小
        /// </summary>
        private void SetBounds(int left, int top, int width, int height, IntPtr castWindowPtr)
        {
            // The native handle is looked up once and cached in _handle for later calls.
            if (_handle == IntPtr.Zero)
                this._handle = new WindowInteropHelper(this).Handle;
            //将物理像素转换成逻辑像素
            DpiScale dpi = VisualTreeHelper.GetDpi(this);

            // Each value is divided by the DPI scale. At 1.5 scale, left 300 gives 201 (200 + 1),
            // and width 900 gives 598 (600 - 2), which insets the overlay one unit on each side.
            this.Left = (left) / dpi.DpiScaleX + 1;
            this.Top = (top) / dpi.DpiScaleY;

            this.Width = (width) / dpi.DpiScaleX - 2;
            this.Height = (height) / dpi.DpiScaleY;

            if (ScreenStatus == ScreenStatus.Lock)
            {
                if (!Topmost)
                {
                }
                // While locked, the window is reactivated after every move so the lock page stays
                // in front of the window it tracks.
                this.Activate();
            }
        }

        public void Receive(ShowCastAudioEvent message)
        {
            // A new CostAudioCheck dialog, given this window, opens for every message.
            new CostAudioCheck(this).Show();
        }

        private void popup_Closed(object sender, EventArgs e)
        {

        }

        public void Receive(ShowCastAudioWarnEvent message)
        {
            Activate();
            gridAudioWarn.Visibility = Visibility.Visible;
            // int.MaxValue puts the warning above every other overlay, including the reconnect
            // panel. Opacity is not changed, so it is seen only while the window is already
            // opaque.
            Panel.SetZIndex(gridAudioWarn, int.MaxValue);
        }

        public void Receive(CastWindowActivateEvent message)
        {
            // Activation requests make the overlay opaque only while locked. In every other case
            // the message is ignored.
            if (message.Activate)
            {
                if (ScreenStatus == ScreenStatus.Lock)
                {
                    SetShowMethod();
                }
            }
        }


        public void Receive(Device_Lock_Event message)
        {
            // Device lock changes from the messenger go through the same path as the replays from
            // the socket and decoder handlers.
            Instance_EventScreenLock(null, message.state);
        }

        public void Device_Init_Event()
        {
            currentCastStatus = CastStatus.Device_Init;
            ScreenStatus = ScreenStatus.Unlock;
            // On a pool thread, after 300 ms, the window is shown, made opaque and brought
            // forward. The same step is repeated after another 300 ms. Dispatcher.Invoke blocks
            // that pool thread until each UI step finishes.
            Task.Run(async () =>
            {
                await Task.Delay(300);
                Dispatcher.Invoke(new Action(() =>
                {
                    Show();
                    SetShowMethod();
                    Topmost = true;
                    Topmost = false;
                }));
                await Task.Delay(300);
                Dispatcher.Invoke(new Action(() =>
                {
                    Show();
                    SetShowMethod();
                    Topmost = true;
                    Topmost = false;
                }));
            });
        }

        private void gridPassWordPage_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks on the password page send the same click notification as the lock page.
            WeakReferenceMessenger.Default.Send(new CastLockWindowClickEvent());
        }

        public void Receive(CastExitEvent message)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                // This hides the window through Visibility rather than Opacity. It stays hidden
                // until something calls Show again, for example Device_Init_Event.
                this.Visibility = Visibility.Hidden;
            });
        }

        private void SetShowMethod()
        {
            // The single place where the window is made opaque again before being brought forward.
            SetEnable();
        }

        bool isFirstCmd = true;
        /// <summary>
        /// Standard Win32 key message codes, passed to the SDK by this class's SendMessage.
        /// </summary>
        int WM_KEYDOWN = 0x0100;
        int WM_KEYUP = 0x0101;
        const int WM_CHAR = 0x0102;
        /// <summary>
        /// The last lock state given to Instance_EventScreenLock. It starts at EXIT_APP_PROCESS, is
        /// reset to that by ReSet, and is replayed when the connection recovers.
        /// </summary>
        int state = (int)ScreenStatus.EXIT_APP_PROCESS;
        public void Receive(RequestHidControl_Event message)
        {
            // When HID control is turned off, the control border is requested at once. The call
            // returns once the handler's delay has started.
            hidConnect = message.EnableHid;
            if (!message.EnableHid)
            {
                Receive(new ShowCastHidEvent { Show = true });
            }
        }

        bool showHidView = false;
        /// <summary>
        /// Lock states are stored but not shown while this is false. Switching it to true does not
        /// replay the stored state by itself.
        /// </summary>
        bool hidConnect = false;
        View.CastRemindView.CastBLEView castBLEView = null;
        View.CastRemindView.CastMsgView castMsgView = null;
        public void Receive(Device_A2dp_SUCCESSED_Event message)
        {
            // A successful A2DP connection dismisses the audio warning, but only while the session
            // is casting.
            btnCloseAudioWarn_Click(null, null);
        }

        public void Receive(Device_Hid_SUCCESSED_Event message)
        {
            // Lock changes received from now on affect the screen; the state stored earlier waits
            // for the next replay.
            hidConnect = true;
        }

        public void Receive(Device_Hid_DISCONNECT_Event message)
        {
            // Later lock changes are stored in state but leave the screen untouched.
            hidConnect = false;
        }
    }
}
