/*
 * Hosts a mirrored device screen in a borderless WinForms window: the constructor gives
 * videoHandle's window handle to FreelinkService, and the form then sizes itself around the
 * device's video width and height. Messages registered with WeakReferenceMessenger in Load drive
 * the flow. A device-init or video-size message calls SetWindow, which picks landscape or portrait
 * geometry through GetWindowParams, GetTrueWidth and GetTrueHeight, stores it in CastWindowState
 * and broadcasts CastWindowPositionChangedEvent so other windows can follow the video area.
 * Bluetooth, HID and A2DP messages toggle toolbar buttons and re-run SetToolSize, and several
 * button clicks only send an event for other components. Dragging the top bar moves the window,
 * and dragging the bottom-right corner resizes it using the shared windowRatio.
 */
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using ValvaTo.Helper;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using CastWindowEvent = ValvaTo.Model.EventHandles.CastWindowEvent;
using CmdEvent = ValvaTo.Model.EventHandles.CmdEvent;
using ValvaTo.Properties;
using ValvaTo.Services;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using ValvaTo.Enums;
using Application = System.Windows.Forms.Application;
using Button = System.Windows.Forms.Button;
using Clipboard = System.Windows.Forms.Clipboard;
using Control = System.Windows.Forms.Control;
using DataFormats = System.Windows.Forms.DataFormats;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using FormWindowState = System.Windows.Forms.FormWindowState;
using IWin32Window = System.Windows.Forms.IWin32Window;
using ImageLayout = System.Windows.Forms.ImageLayout;
using Message = System.Windows.Forms.Message;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using Screen = System.Windows.Forms.Screen;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using SystemColors = System.Drawing.SystemColors;
using ToolTip = System.Windows.Forms.ToolTip;
using Color = System.Drawing.Color;
using SystemParameters = System.Windows.SystemParameters;

namespace ValvaTo.View.CastDesktop;

public partial class CastWindow : Form, IRecipient<CmdEvent.Android_Video_Size_Event>,
    IRecipient<CmdEvent.Diconnect_mirror_Event>,
    IRecipient<CmdEvent.Device_Init_Event>,
    IRecipient<CmdEvent.BluetoothStatusEvent>,
    IRecipient<CmdEvent.Device_A2dp_DISCONNECT_Event>,
    IRecipient<CmdEvent.Device_A2dp_SUCCESSED_Event>,
    IRecipient<CmdEvent.Device_Hid_SUCCESSED_Event>,
    IRecipient<CmdEvent.Device_Hid_DISCONNECT_Event>,
    IRecipient<CastWindowEvent.HidControlClosedEvent>,
    IRecipient<CastWindowEvent.CastExitEvent>,
    IRecipient<CmdEvent.Device_Lock_Event>,
    IRecipient<CastWindowEvent.CastLockWindowClickEvent>,
    IRecipient<ShowCastHidEvent>,
    IRecipient<CmdEvent.RequestHidControl_Event>
{
    /// <summary>
    /// activeTime and deactiveTime are set by SetKeyboardToEnglish, which compares them to decide
    /// whether the window stayed active longer than 500 ms.
    /// </summary>
    private DateTime activeTime = DateTime.Now;
    private DateTime deactiveTime = DateTime.Now;
    /// <summary>
    /// Holds SwitchInputMethod.cn_ZH or en_US, chosen when the window is activated; on deactivation
    /// it is compared with cn_ZH to decide which mode to restore.
    /// </summary>
    private string defaultLanguage = string.Empty;
    /// <summary>
    /// Counts drag steps in TopTableLayoutPanel_MouseMove; the stored orientation position is only
    /// updated once it is above zero, so the very first drag step is not recorded.
    /// </summary>
    public int FirstStart = 0;
    /// <summary>
    /// Set by the mouse-down handlers on btnResize and the bottom panel and cleared on mouse-up;
    /// together with direction it decides whether a mouse move resizes the window.
    /// </summary>
    private bool isMouseDown = false;
    /// <summary>
    /// Main_MouseMove sets Declining when the pointer is near the bottom-right corner, and
    /// ResizeWindow branches on this value; None means no resize is pending.
    /// </summary>
    MouseDirection direction = MouseDirection.None;
    /// <summary>
    /// True between a mouse press and release on the top bar; the window follows the pointer only
    /// while it is set.
    /// </summary>
    bool isMoving = false;
    /// <summary>
    /// Video width divided by video height, set by GetWindowParams. GetTrueWidth multiplies a
    /// height by it and GetTrueHeight divides a width by it; 0.4 is used until a video size
    /// arrives.
    /// </summary>
    double windowRatio = 0.4;
    /// <summary>
    /// Subtracted from the height inside GetTrueWidth before the ratio is applied; at 0 the whole
    /// height counts.
    /// </summary>
    int reduceLength = 0;
    /// <summary>
    /// Set at the end of SetWindow and cleared by the disconnect message; while true, a corner
    /// resize derives the width from the height so the aspect ratio is kept.
    /// </summary>
    bool isCasting = false;
    bool SetToTopMost = false;
    /// <summary>
    /// Last video size from Android_Video_Size_Event. Device_Init_Event prefers these over the JSON
    /// size when both are non-zero, and ResetVideoSize sets them back to 0.
    /// </summary>
    int currentVideoWidth = 0;
    int currentVideoHeight = 0;
    /// <summary>
    /// Selects which Bluetooth image btnBle shows on hover and on leave.
    /// </summary>
    bool bleIsOpen = true;
    /// <summary>
    /// Written by both A2DP messages just before SetA2dp runs and reads it.
    /// </summary>
    bool a2dpConnect = false;
    /// <summary>
    /// Created in Load; holds the orientation, the stored size and position for each orientation,
    /// the original video size, InitHeight and the normal or maximized flag. Any path that reads it
    /// needs Load to have run first.
    /// </summary>
    CastWindowState CastWindowState;
    /// <summary>
    /// Refreshed whenever CreateParams is read; when DWM composition is on, WM_NCPAINT extends the
    /// frame, otherwise CS_DROPSHADOW is added to the class style.
    /// </summary>
    private bool m_aeroEnabled;
    private const int WM_NCPAINT = 0x85;
    private const int WM_ACTIVATEAPP = 0x1C;
    /// <summary>
    /// Bar height and toolbar column base size at 96 DPI; GetNewTopColumnSize scales it by the DPI
    /// ratio.
    /// </summary>
    private const int Top_Tool_Column_Normal_Size = 30;
    /// <summary>
    /// Width of the audio column that Device_Init_Event gives Android devices.
    /// </summary>
    private const int Top_File_Column_Size = 35;
    /// <summary>
    /// Hit-test result codes; WndProc turns HTCLIENT into HTCAPTION so the client area drags the
    /// window.
    /// </summary>
    private const int HTCLIENT = 0x1;
    private const int HTCAPTION = 0x2;
    private const int WM_NCCALCSIZE = 0x83;
    private const int WM_NCHITTEST = 0x84;
    /// <summary>
    /// Besides being a hit-test code, HTLEFT is used as a 10-pixel distance in the corner test of
    /// Main_MouseMove and as the margin in GetWindowParams.
    /// </summary>
    private const int HTLEFT = 10;
    private const int HTRIGHT = 11;
    private const int HTTOP = 12;
    private const int HTTOPLEFT = 13;
    private const int HTTOPRIGHT = 14;
    private const int HTBOTTOM = 15;
    private const int HTBOTTOMLEFT = 16;
    private const int HTBOTTOMRIGHT = 17;
    public const int GCL_STYLE = -26;
    /// <summary>
    /// Class style OR'd in by CreateParams when composition is off.
    /// </summary>
    public const int CS_DROPSHADOW = 0x20000;
    [DllImport("user32.dll", SetLastError = true)]
    private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    [DllImport("user32.dll")]
    public static extern IntPtr SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,
        int x, int Y, int cx, int cy, int wFlags);

    /// <summary>
    /// Axis of a pending manual resize.
    /// </summary>
    public enum MouseDirection
    {
        Herizontal,
        Vertical,
        Declining,
        None,
    }

    private System.ComponentModel.IContainer components = null;
    private ToolTip toolTip;
    private TableLayoutPanel topLayoutPanel;
    private TableLayoutPanel rootTablePanel;
    private TableLayoutPanel videoTableLayout;
    private Panel videoHandle;
    private Button btnAudioWarn;
    private Button buttonTransfile;
    private Button btnAudio;
    private Button btnNormalMax;
    private Button btnMinize;
    private Button btnCloseCast;
    private Button btnTopmost;
    private TableLayoutPanel bottomLayoutPanel;
    private TableLayoutPanel bottomChildTableLayoutPanel;
    private Panel homePanel;
    private Button btnBle;
    private Button btnBack;
    private Button btnHome;
    private Button btnTask;
    private Button btnResize;
    private Panel BottomPanel;
    private TableLayoutPanel tableLayoutPanel2;
    /// <summary>
    /// WPF window created in Load with this form's handle and placed over the video area;
    /// Device_Init_Event notifies it after the geometry is set.
    /// </summary>
    CostLockWindow wpfLockWindow;
    /// <summary>
    /// Non-null while the stop-cast confirmation dialog is open; btnCloseCast_Click returns early
    /// in that case, and RequestClose and CastExitEvent set it back to null.
    /// </summary>
    WindowDialogYesOrNoCost windowDialogYesOrNoCost;
    private CastWindowTooltip castWindowTooltip;
    /// <summary>
    /// Set by Device_Init_Event; decides the mouse-down message for iOS, which navigation buttons
    /// appear after an HID connection, and the audio column layout.
    /// </summary>
    private DeviceType deviceType;
    private bool hidIsConnect;
    private bool isPaired;

    /// <summary>
    /// WinForms reads CreateParams when it creates the window handle. Composition is checked at
    /// that moment, and the drop-shadow class style is added only when composition is off, because
    /// with composition WM_NCPAINT extends the frame instead.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "<挂起>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1416:验证平台兼容性", Justification = "<挂起>")]
    protected override CreateParams CreateParams
    {
        get
        {
            m_aeroEnabled = CheckAeroEnabled();
            CreateParams cp = base.CreateParams;
            if (!m_aeroEnabled)
                cp.ClassStyle |= CS_DROPSHADOW;
            return cp;
        }
    }

    /// <summary>
    /// DWM exists only from major version 6, so older systems count as not composited; the helper
    /// writes 1 into enabled when composition is on.
    /// </summary>
    private bool CheckAeroEnabled()
    {
        if (System.Environment.OSVersion.Version.Major >= 6)
        {
            int enabled = 0;
            WindowsAPIHelper.DwmIsCompositionEnabled(ref enabled);
            return (enabled == 1) ? true : false;
        }
        return false;
    }

    /// <summary>
    /// left is the initial X position. InitializeComponent later sets AutoScaleMode to Font and
    /// StartPosition to Manual, so those later values are the ones in effect after construction.
    /// </summary>
    public CastWindow(int left)
    {
        m_aeroEnabled = false;
        this.FormBorderStyle = FormBorderStyle.None;
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.Left = left;
        this.Text = "享屏";
        this.Icon = Resources.app_winform;
        InitializeComponent();
        Load += CastWindow_Load;
        MinimumSize = new Size(100, 100);

        // Reading videoHandle.Handle creates the panel's native window here. The SDK renders into
        // that handle, and VideoHandle_MouseDown sends its UI message to the same one.
        FreelinkService.hWnd = videoHandle.Handle;
        Activated += CastWindow_Activated;
        Deactivate += CastWindow_Deactivate;
        DpiChanged += CastWindow_DpiChanged;
        ResizeEnd += CastWindow_ResizeEnd;
        SizeChanged += CastWindow_SizeChanged;
    }

    private void CastWindow_SizeChanged(object? sender, EventArgs e)
    {

    }

    private void CastWindow_ResizeEnd(object? sender, EventArgs e)
    {

    }

    #region DPI

    /// <summary>
    /// When the monitor DPI changes, the window size is recomputed from the stored original video
    /// size; GetWindowParams also rescales the toolbars.
    /// </summary>
    private void CastWindow_DpiChanged(object? sender, DpiChangedEventArgs e)
    {
        // Both are 0 until SetWindow has run once, so before the first video size arrives a DPI
        // change leaves the window alone.
        if (CastWindowState.OriginalWidth == 0 || CastWindowState.OriginalHeight == 0)
        {

        }
        else
        {
            var (width, height) = GetWindowParams(CastWindowState.OriginalWidth, CastWindowState.OriginalHeight);
            // A background task applies the size three times, one second apart, each time on the
            // UI thread through Invoke, so the size is set again if anything else changes it
            // within those seconds.
            Task.Run(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    Invoke(() =>
                    {
                        Bounds = new Rectangle(Left, Top, width, height);
                        Size = new Size(width, height);
                        Trace.WriteLine($"DpiChange ----------------------------------------------------{e.DeviceDpiNew}");
                    });
                    Thread.Sleep(1000);
                }
            });
        }
    }
    #endregion

    private void CastWindow_Deactivate(object sender, EventArgs e)
    {
        // Both activation handlers send the form's handle with the flag, so listeners can tell
        // which cast window changed state.
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.CastWindowActivateEvent()
        {
            Activate = false,
            CastWindowPtr = Handle,
        });
    }

    private void CastWindow_Activated(object sender, EventArgs e)
    {
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.CastWindowActivateEvent()
        {
            Activate = true,
            CastWindowPtr = Handle,
        });
    }

    /// <summary>
    /// Does nothing unless the selected item is casting. On activation it stores the current input
    /// method, remembers Chinese or English and switches to English mode. On deactivation, if the
    /// window was active for more than 500 ms, it switches back: with a remembered cn_ZH it calls
    /// SwitchToLanguageModeforEnglish(false), otherwise true. Example: "zh-CN" becomes "zh-cn",
    /// which contains "cn", so cn_ZH is stored; a deactivation 800 ms later restores Chinese, and
    /// one 300 ms later restores nothing.
    /// </summary>
    private void SetKeyboardToEnglish(WindowActive windowActive, string msg)
    {
        if (MainViewModel.Instance.SelectItem == null || !MainViewModel.Instance.SelectItem.IsCasting)
        {
            return;
        }
        if (windowActive == WindowActive.WA_ACTIVE || windowActive == WindowActive.WA_CLICKACTIVE)
        {
            SwitchInputMethod.StoreCurrentInput();
            string originalLanguage = System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture.Name;
            activeTime = DateTime.Now;
            Trace.WriteLine("窗口激活前输入法是：" + SwitchInputMethod.currentInput!.Culture.Name + "，Active 窗口");
            if (originalLanguage.ToLowerInvariant().Contains("cn"))
            {//恢复中文
                defaultLanguage = SwitchInputMethod.cn_ZH;
            }
            else
            {
                //恢复英文
                defaultLanguage = SwitchInputMethod.en_US;
            }
            SwitchInputMethod.SwitchToLanguageModeforEnglish(true);
        }
        else
        {
            Trace.WriteLine("切换窗口");
            deactiveTime = DateTime.Now;
            var timespan = deactiveTime - activeTime;
            Trace.WriteLine($"窗口状态切换时间为：{timespan.TotalMilliseconds}ms");
            if ((deactiveTime - activeTime).TotalMilliseconds > 500)
            {
                var isEn_US = defaultLanguage != SwitchInputMethod.cn_ZH;
                SwitchInputMethod.SwitchToLanguageModeforEnglish(isEn_US);
            }
        }
    }

    /// <summary>
    /// Cancel is set before the base call raises FormClosing, so a close request is refused unless
    /// a FormClosing handler clears it. Stopping goes through the close button's dialog, and hiding
    /// goes through SetShowInTaskBar.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        e.Cancel = true;
        base.OnFormClosing(e);
    }

    protected override void WndProc(ref Message m)
    {
        // The handling here sits in try, and base.WndProc runs in finally, so an exception is
        // logged and the message is still processed normally.
        try
        {
            switch (m.Msg)
            {
                // Of the listed cases only WM_NCPAINT and WM_WINDOWPOSCHANGING do work; the rest
                // only break or write a trace.
                case (int)WinMsg.WM_SIZE:
                    break;
                case WM_NCPAINT:
                    {
                        if (m_aeroEnabled)
                        {
                            // Sets DWM attribute 2 to the 4-byte value 2, then extends the frame
                            // one pixel into every edge of the client area; this is the composited
                            // counterpart of CS_DROPSHADOW in CreateParams.
                            int v = 2;
                            WindowsAPIHelper.DwmSetWindowAttribute(Handle, 2, ref v, 4);
                            var margins = new WindowsAPIHelper.MARGINS()
                            {
                                bottomHeight = 1,
                                leftWidth = 1,
                                rightWidth = 1,
                                topHeight = 1
                            };
                            WindowsAPIHelper.DwmExtendFrameIntoClientArea(Handle, ref margins);

                        }
                        break;
                    }
                case (int)WinMsg.WM_WINDOWPOSCHANGING:
                    {
                        // The WINDOWPOS is read from lParam before the move is applied. When flag
                        // bit 0x0002 is set, the change carries no new position and nothing is
                        // sent. Otherwise listeners get the new X, the new Y plus the top bar
                        // height, the new width, and the current video layout height, so they can
                        // line up with the video area.
                        WINDOWPOS pos = (WINDOWPOS)Marshal.PtrToStructure(m.LParam, typeof(WINDOWPOS));
                        if ((pos.flags & 0x0002) != 0)
                        {
                            break;
                        }
                        WeakReferenceMessenger.Default.Send(new CastWindowEvent.CastWindowPositionChangedEvent()
                        {
                            Left = pos.x,
                            Top = pos.y + topLayoutPanel.Height,
                            Width = pos.cx,
                            Height = videoTableLayout.Height,
                            CastWindowPtr = this.Handle,
                        });
                        break;
                    }
                case (int)WinMsg.WM_SYSCOMMAND:
                    {
                        break;
                    }
                case (int)WinMsg.WM_LBUTTONDOWN:
                    {
                        System.Diagnostics.Trace.WriteLine("LButtonDOWN``````````````````````````````");

                        break;
                    }
                case (int)WinMsg.WM_LBUTTONUP:
                    {
                        System.Diagnostics.Trace.WriteLine("WM_LBUTTONUP");
                        break;
                    }
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("处理投屏窗口发生异常：" + $"Message:{ex.Message},Stacktrace:{ex.StackTrace}");
        }
        finally
        {
            base.WndProc(ref m);
            // After default processing, a hit test that landed in the form's own client area is
            // reported as caption, so pressing on bare form surface drags the window; child
            // controls get their own hit tests and are not affected.
            if (m.Msg == WM_NCHITTEST && (int)m.Result == HTCLIENT)
                m.Result = HTCAPTION;
        }
    }

    private float GetDeviceDpi()
    {
        // Clamped to at least 96 so every ratio of GetDeviceDpi()/96 is 1 or more; DeviceDpi 144
        // gives 1.5.
        if (DeviceDpi < 96)
        {
            return 96;
        }
        return DeviceDpi;
    }

    private void CastWindow_Load(object? sender, EventArgs e)
    {
        //注册键盘事件
        KeyPreview = true;
        //注册鼠标移动事件
        btnResize.MouseMove += Main_MouseMove;
        //注册鼠标移动事件
        bottomLayoutPanel.MouseMove += Main_MouseMove;
        //注册鼠标按下事件
        btnResize.MouseDown += Main_MouseDown;
        //注册鼠标按下事件
        bottomLayoutPanel.MouseDown += Main_MouseDown;
        //注册鼠标抬起事件
        btnResize.MouseUp += Main_MouseUp;
        //注册鼠标抬起事件
        bottomLayoutPanel.MouseUp += Main_MouseUp;

        bottomLayoutPanel.MouseLeave += BottomLayoutPanel_MouseLeave;
        //注册鼠标按下事件
        topLayoutPanel.MouseDown += TopTableLayoutPanel_MouseDown;
        //注册鼠标移动事件
        topLayoutPanel.MouseMove += TopTableLayoutPanel_MouseMove;
        //注册鼠标抬起事件
        topLayoutPanel.MouseUp += TopTableLayoutPanel_MouseUp;

        // The video panel is the drop target. CastWindow_DragEnter accepts only file drops, and
        // VideoHandle_DragDrop forwards the paths.
        videoHandle.AllowDrop = true;
        videoHandle.DragEnter += CastWindow_DragEnter;
        videoHandle.DragOver += CastWindow_DragOver;
        videoHandle.DragLeave += CastWindow_DragLeave;
        videoHandle.DragDrop += VideoHandle_DragDrop;
        
        //进入区域事件
        videoHandle.MouseEnter += VideoHandle_MouseEnter;
        videoHandle.MouseDown += VideoHandle_MouseDown;
        videoHandle.MouseUp += VideoHandle_MouseUp;
        videoHandle.MouseMove += VideoHandle_MouseMove;

        //注册事件
        WeakReferenceMessenger.Default.RegisterAll(this);
        StartPosition = FormStartPosition.CenterScreen;
        //初始化投屏窗口状态
        CastWindowState = new CastWindowState();
        CastWindowState.WindowStyle = WindowStyle.Vertical;
        CastWindowState.VerticalWindowSize = new WindowSize() { Width = Width, Height = Height };
        LocationChanged += CastWindow_LocationChanged;

        //初始化锁定窗口
        btnAudio.Visible = true;
        btnAudioWarn.Visible = true;

        // The lock window is created only once, sized to the video panel and placed at the form's
        // Left and at Top plus the top bar height, which covers the video area. btnBle stays
        // hidden until Device_Init_Event shows it.
        if (wpfLockWindow == null)
        {
            btnBle.Visible = false;
            wpfLockWindow = new CostLockWindow(Handle);
            wpfLockWindow.Width = videoHandle.Width;
            wpfLockWindow.Height = videoHandle.Height;
            wpfLockWindow.Left = Left;
            wpfLockWindow.Top = Top + topLayoutPanel.Height;
            wpfLockWindow.Show();
        }
        // Kept out of the taskbar and Alt+Tab until Device_Init_Event calls
        // ShowInTaskBarAndAltTab.
        WindowsAPIHelper.HideInTaskBarAndAltTab(Handle);

        //设置按钮边框
        ClearButtonBorder();
        LogHelper.Info($"初始化投屏窗口，DeviceDpi：{DeviceDpi}");
        // The initial height is 80% of the physical screen height times the DPI ratio, capped at
        // WPF's work area height, which is in device-independent units. The width is derived from
        // the video part. Example at 96 DPI on a 1080-pixel screen with a 1040 work area: 864
        // high; 864 - 30 - 30 = 804, and 804 × 0.4 + 4 = 325.6 is truncated to 325 wide.
        var ratio = GetDeviceDpi() / 96f;
        var (phyWidth, phyHeight) = GetActualPyhical();
        float windowHeight = phyHeight * 0.8f * ratio;
        if (windowHeight > SystemParameters.WorkArea.Height)
        {
            windowHeight = (float)(SystemParameters.WorkArea.Height);
        }
        Height = Convert.ToInt32(windowHeight);
        float windowWidth = GetTrueWidth(Height - topLayoutPanel.Height - bottomChildTableLayoutPanel.Height) * ratio;
        Width = Convert.ToInt32(windowWidth);

        //强制加载工具条的尺寸
        SetToolSize();
    }

    private int GetNewTopColumnSize()
    {
        // Scales the 30-pixel base by the DPI ratio with Convert.ToInt32 rounding; at 125% this
        // gives 37.5, which rounds to 38.
        var ratio = GetDeviceDpi() / 96f;
        int tool_column_size = Convert.ToInt32(ratio * Top_Tool_Column_Normal_Size);
        return tool_column_size;
    }

    /// <summary>
    /// Rescales the bars after a DPI or visibility change. Rows 0 and 2 of the root table take the
    /// scaled bar height, and column 2 (audio) changes only while btnAudio is visible. Columns 3,
    /// 5, 6, 7 and 8 take the column size minus 6 × ratio, which is 30 - 6 = 24 at 96 DPI, the same
    /// as the designer values. Any exception from indexing the style collections is logged and the
    /// remaining steps are skipped.
    /// </summary>
    private void SetToolSize()
    {
        try
        {
            var ratio = GetDeviceDpi() / 96f;
            int tool_column_size = GetNewTopColumnSize();
            rootTablePanel.RowStyles[0].Height = tool_column_size;
            rootTablePanel.RowStyles[2].Height = tool_column_size;

            if (btnAudio.Visible)
            {
                topLayoutPanel.ColumnStyles[2].Width = tool_column_size;
            }

            float tool_button_size = tool_column_size - 6 * ratio;
            if (tool_button_size < 0)
            {
                tool_button_size = Top_Tool_Column_Normal_Size;
            }
            topLayoutPanel.ColumnStyles[3].Width = tool_button_size;
            topLayoutPanel.ColumnStyles[5].Width = tool_button_size;
            topLayoutPanel.ColumnStyles[6].Width = tool_button_size;
            topLayoutPanel.ColumnStyles[7].Width = tool_button_size;
            topLayoutPanel.ColumnStyles[8].Width = tool_button_size;
            //底部工具条大小
            int bottomParentColumnSize = Convert.ToInt32(ratio * 96);
            // Each spacer column of the bottom bar is 20% of a width: the stored vertical width in
            // portrait, otherwise the current width; a 325-pixel width gives 65.
            int childColumnSize = 0;
            if (CastWindowState.WindowStyle == WindowStyle.Vertical)
            {
                if (CastWindowState.VerticalWindowSize != null)
                    childColumnSize = Convert.ToInt32(CastWindowState.VerticalWindowSize.Width * 0.2);
                else
                    childColumnSize = Convert.ToInt32(Width * 0.2);
            }
            else
            {
                childColumnSize = Convert.ToInt32(Width * 0.2);
            }

            // The middle column matches btnBack's width when Home is shown, otherwise it is 80 ×
            // ratio wide. The child panel width is the sum of its five columns; for example 28 +
            // 65 + 28 + 65 + 28 = 214.
            int childPanelSize = 0;
            if (btnHome.Visible)
            {
                childPanelSize = btnBack.Width;
                bottomChildTableLayoutPanel.Width = btnBack.Width + childColumnSize + childPanelSize + childColumnSize + btnTask.Width;
            }
            else
            {
                childPanelSize = Convert.ToInt32(80 * ratio);
                bottomChildTableLayoutPanel.Width = btnBack.Width + childColumnSize + childPanelSize + childColumnSize + btnTask.Width;
            }
            bottomChildTableLayoutPanel.ColumnStyles[1].Width = childColumnSize;
            bottomChildTableLayoutPanel.ColumnStyles[2].Width = childPanelSize;
            bottomChildTableLayoutPanel.ColumnStyles[3].Width = childColumnSize;
        }
        catch (Exception ex)
        {
            LogHelper.Info("设置工具栏大小发生异常:" + ex.Message + ",Stacktrace:" + ex.StackTrace);
        }
    }


    /// <summary>
    /// Applied to every toolbar button so none of them can take keyboard focus.
    /// </summary>
    private void ClearButtonBorder()
    {
        SetButton(buttonTransfile);
        SetButton(btnTopmost);
        SetButton(btnMinize);
        SetButton(btnNormalMax);
        SetButton(btnCloseCast);
        SetButton(btnBack);
        SetButton(btnHome);
        SetButton(btnTask);
        SetButton(btnBle);
        SetButton(btnAudio);
        SetButton(btnAudioWarn);
        SetButton(btnResize);
    }

    /// <summary>
    /// Control.SetStyle is protected, so it is called through reflection to clear
    /// ControlStyles.Selectable; the null-forgiving operator requires the method to be found.
    /// </summary>
    private void SetButton(Button button)
    {
        var methodInfo = button.GetType().GetMethod("SetStyle", System.Reflection.BindingFlags.Instance
         | System.Reflection.BindingFlags.NonPublic
         | System.Reflection.BindingFlags.InvokeMethod)!;

        methodInfo.Invoke(button, System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.InvokeMethod, null, new object[] { ControlStyles.Selectable, false },
            System.Windows.Forms.Application.CurrentCulture);
    }


    /// <summary>
    /// videoHandle 鼠标移动事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void VideoHandle_MouseMove(object sender, MouseEventArgs e)
    {
        // Puts the arrow cursor back when the pointer is over the video and no resize is held,
        // since the form cursor may still show the corner-resize shape.
        if (!isMouseDown)
        {
            Cursor = Cursors.Arrow;
        }
    }

    /// <summary>
    /// videoHandle 鼠标抬起事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void VideoHandle_MouseUp(object sender, MouseEventArgs e)
    {
    }


    /// <summary>
    /// 鼠标按下
    /// </summary>
    /// <param name="e"></param>
    private void VideoHandle_MouseDown(object sender, MouseEventArgs e)
    {
        //获取焦点
        videoHandle.Focus();

        try
        {
            // Only for iOS, each press on the video sends an SDK UI message to the video handle
            // with the fixed arguments 0x0401, 4 and 184; a failure is logged and ignored.
            if (deviceType == DeviceType.IOS)
            {
                FreelinkService.Instance.SdkSendUiMsg(FreelinkService.hWnd, 0x0401, 4, 184);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Info("投屏窗口 SdkSendUiMsg 发生异常" + ex.Message + ex.StackTrace);
        }
    }

    private void VideoHandle_MouseEnter(object sender, EventArgs e)
    {
        // Entering the video area clears a pending corner direction unless the button is held, so
        // a hover over the corner does not start a resize later.
        if (!isMouseDown)
        {
            direction = MouseDirection.None;
        }
    }

    private void BottomLayoutPanel_MouseLeave(object sender, EventArgs e)
    {
    }

    private void VideoHandle_DragEnter(object? sender, DragEventArgs e)
    {
        if (e.Data!.GetDataPresent(DataFormats.FileDrop))
            e.Effect = DragDropEffects.All;
        else
            e.Effect = DragDropEffects.None;
    }

    private void VideoHandle_DragDrop(object? sender, DragEventArgs e)
    {
        // FileDrop data is an array of path strings. The null-forgiving operators rely on
        // DragEnter, which sets the effect to None for anything else, so no DragDrop is raised for
        // it.
        var files = ((Array)e.Data!.GetData(DataFormats.FileDrop)!).Cast<string>().ToList();
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.CastWindowDropFilesEvent() { Files = files });
    }

    private void VideoHandle_GiveFeedback(object? sender, GiveFeedbackEventArgs e)
    {
        System.Diagnostics.Trace.WriteLine("VideoHandle_GiveFeedback -----------------------------");
    }

    private void CastWindow_LocationChanged(object? sender, EventArgs e)
    {
    }

    private void CastWindow_Move(object? sender, EventArgs e)
    {
    }

    private void CastWindow_DragLeave(object? sender, EventArgs e)
    {
        System.Diagnostics.Trace.WriteLine("CastWindow_DragLeave" + DateTime.Now.ToString("HH:mm:ss ffff"));
    }

    private void CastWindow_DragEnter(object? sender, DragEventArgs e)
    {
        // Registered on videoHandle in Load; only file drops get an effect other than None, and
        // that is what allows VideoHandle_DragDrop to fire.
        if (e.Data!.GetDataPresent(DataFormats.FileDrop))
        {
            e.Effect = DragDropEffects.All;
        }
        else
        {
            e.Effect = DragDropEffects.None;
        }
        System.Diagnostics.Trace.WriteLine("CastWindow_DragEnter" + DateTime.Now.ToString("HH:mm:ss ffff"));
    }

    private void CastWindow_DragOver(object? sender, DragEventArgs e)
    {
        System.Diagnostics.Trace.WriteLine("DragOver" + DateTime.Now.ToString("HH:mm:ss ffff"));
    }


    /// <summary>
    /// 鼠标移动事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Main_MouseMove(object sender, MouseEventArgs e)
    {
        // With the button held and a direction set, the move resizes the window. Otherwise the
        // move tests for the corner using the sender's size. Example on the 15×15 btnResize: at
        // (6,6), 6 ≥ 5 and 6 > 5, so Declining is chosen. On a 502×30 bottom panel the corner is X
        // ≥ 492 and Y > 20.
        if (direction != MouseDirection.None && isMouseDown)
        {
            ResizeWindow();
        }
        else
        {
            int x = 0;
            int y = 0;
            if (sender is Button)
            {
                AppService.Instance.TraceWriteline("在按钮上触发");
                x = btnResize.Width;
                y = btnResize.Height;
            }
            else if (sender is TableLayoutPanel)
            {
                AppService.Instance.TraceWriteline("在 layout 上触发");
                x = bottomLayoutPanel.Width;
                y = bottomLayoutPanel.Height;
            }

            if (e.Location.X >= x - HTLEFT && e.Location.Y > y - HTLEFT)
            {
                Cursor = Cursors.SizeNWSE;
                direction = MouseDirection.Declining;
            }
            else
            {
                // Within 5 pixels of the form's right or bottom size the current cursor is left
                // unchanged.
                if (e.Location.X >= Width - 5)
                {
                    return;
                }
                if (e.Location.Y >= Height - 5)
                {
                    return;
                }
                Cursor = Cursors.Arrow;
            }
        }
    }

    /// <summary>
    /// 调整大小
    /// </summary>
    private void ResizeWindow()
    {
        //判断是否按下鼠标左键
        if ((MouseButtons & MouseButtons.Left) != MouseButtons.Left)
            return;
        // A corner resize takes its height from the pointer Y minus Top and never goes below
        // InitHeight, which SetWindow sets. While casting, the width comes from the ratio: a
        // pointer 900 below Top with bars of 30 and 30 and ratio 0.5 gives 840 × 0.5 + 4 = 424.
        // The position event is sent before the new bounds are applied, so its Height is the video
        // layout height from before the resize. When not casting, the width follows the pointer
        // freely.
        if (direction == MouseDirection.Declining)
        {
            Cursor = Cursors.SizeNWSE;//设置鼠标指针形状
            int tempHeight = MousePosition.Y - this.Top;
            if (tempHeight < CastWindowState.InitHeight)
            {
                LogHelper.Info($"调整窗口高度为 tempHeight{tempHeight},                   InitHeight：{CastWindowState.InitHeight}");
                tempHeight = CastWindowState.InitHeight;
            }
            //低版本计算公式调整如下：
            int tempWidth = 0;
            if (isCasting)
            {
                tempWidth = GetTrueWidth(tempHeight - topLayoutPanel.Height - bottomChildTableLayoutPanel.Height);
                WeakReferenceMessenger.Default.Send(new CastWindowEvent.CastWindowPositionChangedEvent()
                {
                    Left = Left,
                    Top = Top + topLayoutPanel.Height,
                    Width = tempWidth,
                    Height = videoTableLayout.Height,
                    CastWindowPtr = Handle,
                });
            }
            else
            {
                tempWidth = MousePosition.X - Left;
            }
            Rectangle rec = new Rectangle(Left, Top, tempWidth, tempHeight);
            this.DesktopBounds = rec;
        }

        // Horizontal and vertical resizes change one axis only. For any other value, Declining
        // included, the trailing else sets the cursor to Arrow.
        if (direction == MouseDirection.Herizontal)//如果窗体是水平缩放
        {
            Cursor = Cursors.SizeWE;//设置鼠标指针形状
            this.Width = MousePosition.X - this.Left;//为窗体赋值宽度
        }
        else if (direction == MouseDirection.Vertical)//如果窗体是垂直缩放
        {
            Cursor = Cursors.SizeNS;//设置鼠标指针形状
            this.Height = MousePosition.Y - this.Top;//为窗体赋值高度
        }
        else Cursor = Cursors.Arrow;//设置鼠标指针形状
        //根据窗口状态更改变更窗口 Size
        if (CastWindowState.WindowStyle == WindowStyle.Horizontal)
        {
            // The new size goes into the entry for the current orientation, which
            // restore-from-maximize reads later; HorizontalWindowSize exists only after SetWindow
            // has handled a landscape video.
            CastWindowState.HorizontalWindowSize!.Width = Width;
            CastWindowState.HorizontalWindowSize.Height = Height;
        }
        else if (CastWindowState.WindowStyle == WindowStyle.Vertical)
        {
            CastWindowState.VerticalWindowSize!.Width = Width;
            CastWindowState.VerticalWindowSize.Height = Height;
        }
        //刷新控件
        var controls = topLayoutPanel.Controls;
        // Every bar child is repainted on each resize step.
        for (int i = 0; i < controls.Count; i++)
        {
            controls[i].Refresh();
        }

        controls = bottomLayoutPanel.Controls;
        for (int i = 0; i < controls.Count; i++)
        {
            controls[i].Refresh();
        }
    }
    //鼠标按下事件开始
    private void Main_MouseDown(object sender, MouseEventArgs e)
    {
        // Main_MouseDown and Main_MouseUp are attached to both btnResize and the bottom panel;
        // releasing the button also clears the direction, which ends the resize.
        isMouseDown = true;
    }

    //鼠标抬起事件结束
    private void Main_MouseUp(object sender, MouseEventArgs e)
    {
        isMouseDown = false;
        direction = MouseDirection.None;
    }

    private void panel1_DragOver(object? sender, DragEventArgs e)
    {
        System.Diagnostics.Trace.WriteLine("DragOver" + DateTime.Now.ToString("HH:mm:ss ffff"));
    }

    private void TopTableLayoutPanel_MouseUp(object? sender, MouseEventArgs e)
    {
        isMoving = false;
    }

    private void TopTableLayoutPanel_MouseMove(object? sender, MouseEventArgs e)
    {
        direction = MouseDirection.None;
        // e.Location is relative to the top bar, which moves with the window, so the offset from
        // the press point is the pointer's movement. A press at (100,10) followed by a move to
        // (112,7) shifts the window by (12,-3).
        if (e.Button == MouseButtons.Left && isMoving)
        {
            Point po = new Point(e.Location.X - point.X, e.Location.Y - point.Y);
            Location += new Size(po);
            //判断是否首次启动
            if (FirstStart > 0)
            {
                if (CastWindowState.WindowStyle == WindowStyle.Horizontal)
                {
                    CastWindowState.HorizontalWindowSize!.Top = this.Top;
                    CastWindowState.HorizontalWindowSize.Left = this.Left;
                }
                else if (CastWindowState.WindowStyle == WindowStyle.Vertical)
                {
                    // VerticalWindowSize is recreated if it is missing, so recording a portrait
                    // position never dereferences null.
                    if (CastWindowState.VerticalWindowSize == null)
                    {
                        CastWindowState.VerticalWindowSize = new WindowSize();
                    }
                    CastWindowState.VerticalWindowSize!.Top = this.Top;
                    CastWindowState.VerticalWindowSize.Left = this.Left;
                }
            }
            FirstStart++;
        }
    }
    private Point point;

    private void TopTableLayoutPanel_MouseDown(object? sender, MouseEventArgs e)
    {
        // The press point inside the top bar, used as the anchor for every later move step.
        point = e.Location;
        isMoving = true;
    }

    private void button1_MouseHover(object? sender, EventArgs e)
    {
        btnAudio.BackgroundImage = ValvaTo.Properties.Resources.windowCostAudioH;
    }

    private void button1_MouseLeave(object? sender, EventArgs e)
    {
        btnAudio.BackgroundImage = ValvaTo.Properties.Resources.windowCostAudio;
    }

    private void button2_MouseHover(object? sender, EventArgs e)
    {
        buttonTransfile.BackgroundImage = ValvaTo.Properties.Resources.buttonFilePathH;
    }

    private void button2_MouseLeave(object? sender, EventArgs e)
    {
        buttonTransfile.BackgroundImage = ValvaTo.Properties.Resources.buttonFilePath;
    }

    private int GetTrueWidth(int height)
    {
        // width = (height - reduceLength) × windowRatio + 4, truncated. With ratio 0.45 and height
        // 800: 360 + 4 = 364.
        double width = (height - reduceLength) * windowRatio + 4;
        return (int)width;
    }

    private int GetTrueHeight(int width)
    {
        // Inverse of GetTrueWidth without the +4 and reduceLength: a width of 1000 at ratio 2.0
        // gives 500, truncated.
        double height = width / windowRatio;
        return (int)height;
    }

    private void SetWindow(int width, int height)
    {
        // A video wider than it is tall is laid out as landscape; a square video takes the
        // portrait branch.
        Activate();
        if (width > height)//判断是否横屏
        {
            int top = 0, left = 0;//窗口的位置信息
            CastWindowState.WindowStyle = WindowStyle.Horizontal;
            // GetWindowParams returns the tuple as (width, height), and it also refreshes the
            // toolbar sizes and windowRatio.
            var (windowWidth, windowHeight) = GetWindowParams(width, height);

            //计算横屏的窗口位置
            windowHeight -= Screen.PrimaryScreen!.WorkingArea.Location.Y;//投屏窗口高度在计算时需要把windows系统状态栏的底部占用区域算在 video 内
            // With a negative Left, X becomes 0 and Y is half of the primary screen width minus
            // the window height. If the window would run past the right edge, it is centered in
            // the working area with both coordinates clamped at 0. In any other case both stay 0,
            // so the window goes to the screen origin.
            if (Left < 0)//窗口创建后在屏幕左上角
            {
                left = 0;
                top = (Screen.PrimaryScreen.Bounds.Width - windowHeight) / 2;
            }
            else if (Left + windowWidth > Screen.PrimaryScreen.Bounds.Width)//屏幕在窗口左上角往右上角下超屏了
            {
                left = (Screen.PrimaryScreen.WorkingArea.Width - windowWidth) / 2;

                left = left > 0 ? left : 0;
                top = (Screen.PrimaryScreen.WorkingArea.Height - windowHeight) / 2;
                top = top > 0 ? top : 0;
            }
            // A window that still reaches below the working area is centered vertically again;
            // this can make top negative.
            if (top + windowHeight > Screen.PrimaryScreen.WorkingArea.Height)
            {
                top = (Screen.PrimaryScreen.WorkingArea.Height - windowHeight) / 2;
            }
            //重新计算横屏时窗口的尺寸
            CastWindowState.HorizontalWindowSize = new WindowSize() { Width = windowWidth, Height = windowHeight, Left = left, Top = top };
            // In landscape the minimum height for corner resizing is the computed window height.
            CastWindowState.InitHeight = windowHeight;
            SetBounds(left, top, windowWidth, windowHeight);
        }
        else//竖屏的处理
        {
            // Portrait sizing needs a normal window, so a maximized or minimized form is restored
            // first and the stored state is made to match.
            if (WindowState == FormWindowState.Maximized || WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
                CastWindowState.CurrentWindowState = FormWindowState.Normal;
            }
            CastWindowState.WindowStyle = WindowStyle.Vertical;
            var (windowWidth, windowHeight) = GetWindowParams(width, height);
            // A portrait window is placed 100 pixels above the bottom and 52 pixels from the right
            // of the primary screen, with both values clamped at 0. Example on 1920×1080 with a
            // 420×864 window: top 116 and left 1448.
            int windowTop = (Screen.PrimaryScreen!.Bounds.Height - windowHeight) - 100;
            if (windowTop < 0)
            {
                windowTop = 0;
            }
            int windowLeft = (Screen.PrimaryScreen.Bounds.Width - windowWidth) - 52;
            if (windowLeft < 0)
            {
                windowLeft = 0;
            }
            CastWindowState.VerticalWindowSize = new WindowSize() { Width = windowWidth, Height = windowHeight, Top = windowTop, Left = windowLeft };
            SetBounds(CastWindowState.VerticalWindowSize.Left, CastWindowState.VerticalWindowSize.Top, CastWindowState.VerticalWindowSize.Width, CastWindowState.VerticalWindowSize.Height);
            // Here InitHeight comes from the form's height after SetBounds, not from the computed
            // value, so any limit the form applied is included.
            CastWindowState.InitHeight = Height;
        }
        //保存投屏窗口原始宽高
        CastWindowState.OriginalWidth = width;
        CastWindowState.OriginalHeight = height;

        Trace.WriteLine($"最终窗口 Width:{Width},Height:{Height}");
        Trace.WriteLine($"videoTableLayout 高度：{videoTableLayout.Height},窗体高度：{Height}");

        // Sent after SetBounds, so it carries the new Left, Top and Width.
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.CastWindowPositionChangedEvent()
        {
            Height = videoTableLayout.Height,
            Width = Width,
            Left = Left,
            Top = Top + topLayoutPanel.Height,
            CastWindowPtr = Handle
        });
        // The video cell is reset to fill the area, casting is marked as started, and the window
        // is shown.
        SetNormalScrrenVideoSize();
        isCasting = true;
        Visible = true;
    }

    /// <summary>
    /// 获取屏幕真实物理尺寸（设备物理分辨率）
    /// </summary>
    /// <returns></returns>
    private (int, int) GetActualPyhical()
    {
        return WindowsAPIHelper.GetActualPyhical();
    }

    private (int, int) GetWindowParams(int width, int height)
    {
        // The bars are rescaled first, because their current heights go into the results below.
        SetToolSize();
        var (deviceWidth, deviceHeight) = GetActualPyhical();
        int windowWidth = 0, windowHeight = 0;
        var ratio = GetDeviceDpi() / 96f;
        // Landscape: the first tuple element, which callers use as the width, is held in
        // windowHeight and is 80% of the physical width times the DPI ratio; when that is not
        // below the physical width, the ratio is dropped. The second element is the video height
        // plus both bars. Example on 1920×1080 at 96 DPI with video 2400×1080: 1536 wide, and 1536
        // / 2.222 ≈ 691 plus 60 gives 751 high.
        if (width > height)
        {
            windowHeight = Convert.ToInt32(deviceWidth * 0.8 * ratio);
            if (!(windowHeight < deviceWidth))
            {
                windowHeight = Convert.ToInt32(deviceWidth * 0.8);
            }
            //当投屏窗口位置在底部工具条以下 140，需要重新计算画面高度
            windowRatio = width / (double)height;
            windowWidth = GetTrueHeight(windowHeight) + topLayoutPanel.Height + bottomChildTableLayoutPanel.Height;
            // If the vertical extent exceeds the work area, it is reduced to the work area minus
            // 10 px, the horizontal extent is recomputed from the video part by the ratio, and
            // the bars are counted in the vertical extent again.
            if (windowWidth > Screen.PrimaryScreen!.WorkingArea.Height)
            {
                windowWidth = Screen.PrimaryScreen.WorkingArea.Height - HTLEFT;
                windowWidth -= topLayoutPanel.Height;
                windowWidth -= bottomChildTableLayoutPanel.Height;
                windowHeight = Convert.ToInt32(windowWidth * windowRatio);
                windowWidth += topLayoutPanel.Height + bottomChildTableLayoutPanel.Height;
            }
            return (windowHeight, windowWidth);
        }
        else
        {
            // Portrait: the second element, used as the height, is 90% of the physical height
            // times the ratio, falling back to 90% without the ratio when that is not below the
            // physical height; at 125% or more this fallback always applies. The first element is
            // the width for the video part. Example on 1080 physical height at 96 DPI with video
            // 1080×2400: 972 high, and (972 - 60) × 0.45 + 4 = 414 wide.
            System.Diagnostics.Trace.WriteLine($"------------Primary  Screen Height:{SystemParameters.PrimaryScreenHeight}");
            System.Diagnostics.Trace.WriteLine($"-----------------------WorkArea Height:{SystemParameters.WorkArea.Height}");
            windowWidth = Convert.ToInt32(deviceHeight * 0.9 * ratio);
            if (!(windowWidth < deviceHeight))
            {
                windowWidth = Convert.ToInt32(deviceHeight * 0.9);
            }
            windowRatio = width / (double)height;
            windowHeight = GetTrueWidth(windowWidth - topLayoutPanel.Height - bottomChildTableLayoutPanel.Height);
            return (windowHeight, windowWidth);
        }
    }

    private void btnBle_MouseHover(object? sender, EventArgs e)
    {
        // A Bluetooth-off state shows the costBle hover image, otherwise the HID hover image.
        if (!bleIsOpen)
        {
            btnBle.BackgroundImage = ValvaTo.Properties.Resources.costBleH;
        }
        else
        {
            btnBle.BackgroundImage = ValvaTo.Properties.Resources.costBleHidH;
        }
    }

    #region Window 事件

    public void SetWindowToNormal()
    {
        WindowState = FormWindowState.Normal;
    }

    public void SetWindowTopMinimized()
    {
        WindowState = FormWindowState.Minimized;
    }


    /// <summary>
    /// Toggles on CastWindowState.CurrentWindowState, not the form's WindowState. Landscape
    /// maximizes the form for real and letterboxes the video, and its restore takes the bounds from
    /// HorizontalWindowSize. The landscape branches send no event here; the resulting move still
    /// passes WM_WINDOWPOSCHANGING in WndProc, which sends one.
    /// </summary>
    private void btnNormalMax_Click(object? sender, EventArgs e)
    {
        if (CastWindowState.WindowStyle == WindowStyle.Horizontal)
        {
            //横屏状态
            if (CastWindowState.CurrentWindowState == FormWindowState.Normal)
            {
                CastWindowState.CurrentWindowState = FormWindowState.Maximized;
                WindowState = FormWindowState.Maximized;
                toolTip.SetToolTip(btnNormalMax, "还原");
                SetFullScreenVideoSize();
            }
            else if (CastWindowState.CurrentWindowState == FormWindowState.Maximized)
            {
                SetNormalScrrenVideoSize();
                CastWindowState.CurrentWindowState = FormWindowState.Normal;
                WindowState = FormWindowState.Normal;
                DesktopBounds = new Rectangle(CastWindowState.HorizontalWindowSize!.Left, CastWindowState.HorizontalWindowSize!.Top, CastWindowState.HorizontalWindowSize!.Width, CastWindowState.HorizontalWindowSize!.Height);
                toolTip.SetToolTip(btnNormalMax, "最大化");
            }
        }
        else if (CastWindowState.WindowStyle == WindowStyle.Vertical)
        {
            //权宜之计
            if (CastWindowState.CurrentWindowState == FormWindowState.Normal)
            {
                // Portrait does not really maximize: it fills the working area height, takes its
                // width from GetTrueWidth of that full height, and sits 5 pixels from the right of
                // the physical width at Y 0. The event's Top is the top bar height because the
                // window's Top is 0.
                SetNormalScrrenVideoSize();
                int workSpaceHeitht = Screen.PrimaryScreen!.WorkingArea.Height;
                int width = GetTrueWidth(workSpaceHeitht);
                CastWindowState.CurrentWindowState = FormWindowState.Maximized;
                var (physicalWidth, physicalHeight) = GetActualPyhical();
                //计算竖屏投屏窗口最大化位置
                int topDistance = 5;
                int left = (physicalWidth - width) - topDistance;
                DesktopBounds = new Rectangle(left, 0, width, workSpaceHeitht);
                toolTip.SetToolTip(btnNormalMax, "还原");

                WeakReferenceMessenger.Default.Send(new CastWindowEvent.CastWindowPositionChangedEvent()
                {
                    Left = left,
                    Top = topLayoutPanel.Height,
                    Width = width,
                    Height = videoHandle.Height,
                    CastWindowPtr = this.Handle
                });
            }
            else if (CastWindowState.CurrentWindowState == FormWindowState.Maximized)
            {
                // Restore returns to the stored portrait bounds and reports the video area at the
                // stored Top plus the top bar height.
                SetNormalScrrenVideoSize();
                CastWindowState.CurrentWindowState = FormWindowState.Normal;

                DesktopBounds = new Rectangle(CastWindowState.VerticalWindowSize!.Left, CastWindowState.VerticalWindowSize!.Top, CastWindowState.VerticalWindowSize!.Width, CastWindowState.VerticalWindowSize.Height);
                toolTip.SetToolTip(btnNormalMax, "最大化");
                WeakReferenceMessenger.Default.Send(new CastWindowEvent.CastWindowPositionChangedEvent()
                {
                    Left = CastWindowState.VerticalWindowSize!.Left,
                    Top = CastWindowState.VerticalWindowSize!.Top + topLayoutPanel.Height,
                    Width = CastWindowState.VerticalWindowSize!.Width,
                    Height = videoHandle.Height,
                    CastWindowPtr = this.Handle
                });
            }
        }
    }
    /// <summary>
    /// 设置全屏情况下的 videoLayout
    /// </summary>
    private void SetFullScreenVideoSize()
    {
        // Sizes the video cell inside a full-screen window, using WPF's primary screen size.
        // trueWidth is the width the video would need at full height without the bars, and
        // trueHeight is the height it would need at full screen width.
        LogHelper.Info("设置全屏下窗口状态");
        int physicalWidth = (int)SystemParameters.PrimaryScreenWidth;
        int physicalHeight = (int)SystemParameters.PrimaryScreenHeight;
        var trueHeight = GetTrueHeight(physicalWidth);
        var trueWidth = GetTrueWidth(physicalHeight - topLayoutPanel.Height - bottomLayoutPanel.Height);
        // When the video is too wide for the screen, it spans the full width and black rows above
        // and below share what is left. Example on 1920×1080 with bars of 30 and 30 and ratio 2.4:
        // trueWidth 2452 > 1920, video height 800 in a 1020 area, top row 110 (10.78%), middle
        // 78.43%, bottom the remainder.
        if (trueWidth > physicalWidth)
        {
            videoTableLayout.SuspendLayout();
            float trueHeight1 = GetTrueHeight(physicalWidth);
            int windowHeight = physicalHeight - topLayoutPanel.Height - bottomLayoutPanel.Height;
            float topRowHeight = (windowHeight - trueHeight1) / 2;
            videoTableLayout.RowStyles[0].SizeType = SizeType.Percent;
            videoTableLayout.RowStyles[0].Height = (topRowHeight / windowHeight) * 100L;
            videoTableLayout.RowStyles[1].SizeType = SizeType.Percent;
            videoTableLayout.RowStyles[1].Height = (trueHeight1 / windowHeight) * 100L;
            videoTableLayout.RowStyles[2].SizeType = SizeType.Percent;
            videoTableLayout.RowStyles[2].Height = 100f - videoTableLayout.RowStyles[1].Height - videoTableLayout.RowStyles[0].Height;
            videoTableLayout.Height = windowHeight;

            videoTableLayout.ColumnStyles[0].SizeType = SizeType.Absolute;
            videoTableLayout.ColumnStyles[0].Width = 0;
            videoTableLayout.ColumnStyles[1].SizeType = SizeType.Percent;
            videoTableLayout.ColumnStyles[1].Width = 100;
            videoTableLayout.ColumnStyles[2].SizeType = SizeType.Absolute;
            videoTableLayout.ColumnStyles[2].Width = 0;
            videoTableLayout.ResumeLayout(true);
        }
        else if (trueHeight > physicalHeight - topLayoutPanel.Height - bottomChildTableLayoutPanel.Height)//横屏需要计算屏幕缩放后左右空间占比
        {
            videoTableLayout.SuspendLayout();
            float windowHeight = physicalHeight - topLayoutPanel.Height - bottomLayoutPanel.Height;
            float sideColumnWidth = 100 * ((physicalWidth - trueWidth) / 2) / physicalWidth;//计算左右宽度各自占比
            videoTableLayout.RowStyles[0].SizeType = SizeType.Percent;
            videoTableLayout.RowStyles[0].Height = 0;
            videoTableLayout.RowStyles[1].SizeType = SizeType.Percent;
            videoTableLayout.RowStyles[1].Height = 100;
            videoTableLayout.RowStyles[2].SizeType = SizeType.Percent;
            videoTableLayout.RowStyles[2].Height = 0;


            videoTableLayout.ColumnStyles[1].SizeType = SizeType.Percent;
            videoTableLayout.ColumnStyles[1].Width = 100 - sideColumnWidth;
            videoTableLayout.ColumnStyles[0].SizeType = SizeType.Percent;
            videoTableLayout.ColumnStyles[0].Width = sideColumnWidth;
            videoTableLayout.ColumnStyles[2].SizeType = SizeType.Percent;
            videoTableLayout.ColumnStyles[2].Width = sideColumnWidth;
            videoTableLayout.ResumeLayout(true);
        }
    }

    /// <summary>
    /// Collapses the padding rows and columns to AutoSize at 0 so videoHandle's cell takes the
    /// whole area; it is used on restore and at the end of SetWindow.
    /// </summary>
    private void SetNormalScrrenVideoSize()
    {
        videoTableLayout.SuspendLayout();
        LogHelper.Info("设置正常窗口状态下屏幕状态");
        videoTableLayout.RowStyles[1].SizeType = SizeType.Percent;
        videoTableLayout.RowStyles[1].Height = 100;
        videoTableLayout.RowStyles[0].SizeType = SizeType.AutoSize;
        videoTableLayout.RowStyles[0].Height = 0;
        videoTableLayout.RowStyles[2].SizeType = SizeType.AutoSize;
        videoTableLayout.RowStyles[2].Height = 0;


        videoTableLayout.ColumnStyles[0].SizeType = SizeType.AutoSize;
        videoTableLayout.ColumnStyles[0].Width = 0;
        videoTableLayout.ColumnStyles[1].SizeType = SizeType.Percent;
        videoTableLayout.ColumnStyles[1].Width = 100;
        videoTableLayout.ColumnStyles[2].SizeType = SizeType.AutoSize;
        videoTableLayout.ColumnStyles[2].Width = 0;
        videoTableLayout.ResumeLayout(true);
    }

    private void btnMinize_Click(object? sender, EventArgs e)
    {
        WindowState = FormWindowState.Minimized;
    }

    private void btnCloseCast_Click(object sender, EventArgs e)
    {
        // Only one confirmation dialog exists at a time; further clicks are ignored until
        // RequestClose or CastExitEvent clears the field.
        if (windowDialogYesOrNoCost != null)
        {
            return;
        }
        Invoke(() =>
        {
            Activate();
            windowDialogYesOrNoCost = new WindowDialogYesOrNoCost("停止投屏", "是否停止投屏", "是", "否");
            // The WPF dialog's owner is set to this form's handle so CenterOwner centers it over
            // the cast window; ShowDialog blocks until the view model raises RequestClose.
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(windowDialogYesOrNoCost);
            interopHelper.Owner = Handle;
            windowDialogYesOrNoCost.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            (windowDialogYesOrNoCost.DataContext as WindowDialogYesOrNoViewModel)!.RequestClose += CastWindow_RequestClose;
            windowDialogYesOrNoCost.ShowDialog();
        });

    }

    /// <summary>
    /// The dialog is closed and forgotten before the result is forwarded, so a later click opens a
    /// new one; whether casting stops is decided by the receiver of StopCastConfirmClickEvent.
    /// </summary>
    private void CastWindow_RequestClose(ButtonResult obj)
    {
        windowDialogYesOrNoCost.Close();
        windowDialogYesOrNoCost = null;
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.StopCastConfirmClickEvent() { Result = obj });
    }

    #endregion
    #region 按钮事件

    private void btnBack_Click(object sender, EventArgs e)
    {
        // Back, Home and Task only broadcast an event; the component that acts on them subscribes
        // to the messenger.
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.ButtonBackClickEvent());
    }

    private void btnHome_Click(object sender, EventArgs e)
    {
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.ButtonHomeClickEvent());
    }

    private void btnTask_Click(object sender, EventArgs e)
    {
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.ButtonTaskClickEvent());
    }

    #endregion

    #region 鼠标事件

    /// <summary>
    /// Each toolbar hover handler switches to the highlighted image and sets a tooltip, and the
    /// matching leave handler restores the normal image.
    /// </summary>
    private void btnBack_MouseHover(object sender, EventArgs e)
    {
        btnBack.BackgroundImage = ValvaTo.Properties.Resources.buttonBackH;
        ShowTooltip(btnBack, "返回");
    }

    private void btnBack_MouseLeave(object sender, EventArgs e)
    {
        btnBack.BackgroundImage = ValvaTo.Properties.Resources.buttonBack;
    }

    private void btnHome_MouseHover(object sender, EventArgs e)
    {
        btnHome.BackgroundImage = ValvaTo.Properties.Resources.buttonHomeH;
        ShowTooltip(btnHome, "主页");
    }

    private void btnHome_MouseLeave(object sender, EventArgs e)
    {
        btnHome.BackgroundImage = ValvaTo.Properties.Resources.buttonHome;
    }

    private void btnTask_MouseHover(object sender, EventArgs e)
    {
        btnTask.BackgroundImage = ValvaTo.Properties.Resources.buttonTaskH;
        ShowTooltip(btnTask, "任务");
    }

    private void btnTask_MouseLeave(object sender, EventArgs e)
    {
        btnTask.BackgroundImage = ValvaTo.Properties.Resources.buttonTask;
    }

    private void btnAudio_MouseHover(object sender, EventArgs e)
    {
        btnAudio.BackgroundImage = ValvaTo.Properties.Resources.windowCostAudioH;
        ShowTooltip(btnAudio, "音频流转");
    }

    private void btnAudio_MouseLeave(object sender, EventArgs e)
    {
        btnAudio.BackgroundImage = ValvaTo.Properties.Resources.windowCostAudio;
    }

    private void btnTopmost_MouseHover(object sender, EventArgs e)
    {
        btnTopmost.BackgroundImage = ValvaTo.Properties.Resources.buttonTopmostH;
        ShowTooltip(btnTopmost, "置顶");
    }

    private void btnTopmost_MouseLeave(object sender, EventArgs e)
    {
        // While pinned the highlighted image stays as the pinned indicator; leaving only restores
        // the normal image when the window is not topmost.
        if (!TopMost)
        {
            btnTopmost.BackgroundImage = ValvaTo.Properties.Resources.buttonTopmosted;
        }
    }

    private void ShowTooltip(Control control, string text)
    {
        toolTip.SetToolTip(control, text);
    }

    private void HideTooltip()
    {
        if (castWindowTooltip != null)
        {
            castWindowTooltip.Close();
        }
    }

    private void btnMinize_MouseHover(object? sender, EventArgs e)
    {
        btnMinize.BackgroundImage = ValvaTo.Properties.Resources.windowMinH;
        toolTip.SetToolTip(btnMinize, "最小化");
    }

    private void btnMinize_MouseLeave(object? sender, EventArgs e)
    {
        btnMinize.BackgroundImage = ValvaTo.Properties.Resources.windowMin;
    }

    private void btnNormalMax_MouseHover(object? sender, EventArgs e)
    {
        btnNormalMax.BackgroundImage = ValvaTo.Properties.Resources.windowMaxH;
        // The tooltip depends only on CurrentWindowState, so both orientation branches choose the
        // same text.
        if (CastWindowState.WindowStyle == WindowStyle.Horizontal)
        {
            if (CastWindowState.CurrentWindowState == FormWindowState.Normal)
            {
                ShowTooltip(btnNormalMax, "最大化");
            }
            else
            {
                ShowTooltip(btnNormalMax, "还原");
            }
        }
        else
        {
            if (CastWindowState.CurrentWindowState == FormWindowState.Normal)
            {
                ShowTooltip(btnNormalMax, "最大化");
            }
            else
            {
                ShowTooltip(btnNormalMax, "还原");
            }
        }
    }

    private void btnNormalMax_MouseLeave(object? sender, EventArgs e)
    {
        btnNormalMax.BackgroundImage = ValvaTo.Properties.Resources.windowMax;
    }

    private void btnCloseCast_MouseHover(object? sender, EventArgs e)
    {
        btnCloseCast.BackgroundImage = ValvaTo.Properties.Resources.windowCloseH;
        ShowTooltip(btnCloseCast, "关闭");
    }

    private void btnCloseCast_MouseLeave(object? sender, EventArgs e)
    {
        btnCloseCast.BackgroundImage = ValvaTo.Properties.Resources.windowClose;
    }

    private void buttonTransfile_MouseHover(object? sender, EventArgs e)
    {
        buttonTransfile.BackgroundImage = ValvaTo.Properties.Resources.buttonFilePathH;
        ShowTooltip(buttonTransfile, "文件传输");
    }

    private void buttonTransfile_MouseLeave(object? sender, EventArgs e)
    {
        buttonTransfile.BackgroundImage = ValvaTo.Properties.Resources.buttonFilePath;
    }

    private void btnAudio_Click(object? sender, EventArgs e)
    {
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.ShowCastAudioEvent());
    }

    private void buttonTransfile_Click(object? sender, EventArgs e)
    {
        // Asks for a file transfer with FileType 5; what that value means is up to the receiver.
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.ButtonTransfileClickEvent() { FileType = 5 });
    }

    private void btnAudioWarn_Click(object? sender, EventArgs e)
    {
        WeakReferenceMessenger.Default.Send(new CastWindowEvent.ShowCastAudioWarnEvent());
    }

    private void btnTopmost_Click(object? sender, EventArgs e)
    {
        // Toggles the form's TopMost, keeps SetToTopMost in step, and shows the highlighted image
        // while pinned.
        if (!TopMost)
        {
            TopMost = true;
            SetToTopMost = true;
            btnTopmost.BackgroundImage = ValvaTo.Properties.Resources.buttonTopmostH;
        }
        else
        {
            TopMost = false;
            SetToTopMost = false;
            btnTopmost.BackgroundImage = ValvaTo.Properties.Resources.buttonTopmosted;
        }
    }

    private void btnBle_Click(object? sender, EventArgs e)
    {
        //弹出HID设置窗口 
        if (TopMost)
        {
            TopMost = false;
        }
        WeakReferenceMessenger.Default.Send(new ShowCastHidEvent() { Show = true });
    }


    /// <summary>
    /// 隐藏窗口
    /// </summary>
    /// <param name="show"></param>
    public void SetShowInTaskBar(bool show)
    {
        // Both paths do the same thing; the first one only marshals the change onto the UI thread
        // first.
        if (InvokeRequired)
        {
            Invoke(() =>
            {
                if (show)
                {
                    ShowInTaskbar = true;
                    Visible = true;
                }
                else
                {
                    ShowInTaskbar = false;
                    this.Visible = false;
                }
            });
        }
        else
        {
            if (show)
            {
                ShowInTaskbar = true;
                Visible = true;
            }
            else
            {
                ShowInTaskbar = false;
                this.Visible = false;
            }
        }
    }
    #endregion


    #region 消息通知

    public void Receive(CmdEvent.Android_Video_Size_Event message)
    {
        // The size is stored before the window is laid out so a later Device_Init_Event reuses it;
        // Invoke blocks the sending thread until SetWindow has finished.
        currentVideoHeight = message.DeviceScreen.height;
        currentVideoWidth = message.DeviceScreen.width;
        if (InvokeRequired)
        {
            Invoke(() =>
            {
                Activate();
                SetWindow(currentVideoWidth, currentVideoHeight);
            });
        }
        else
        {
            Activate();
            SetWindow(currentVideoWidth, currentVideoHeight);

        }
    }
    #endregion

    #region 投屏指令

    public void Receive(CmdEvent.Diconnect_mirror_Event message)
    {
        // With casting off, a corner resize follows the pointer freely instead of keeping the
        // aspect ratio.
        isCasting = false;
    }

    #endregion

    #region 投屏流程
    /// <summary>
    /// 收到 scrcpy 日志输出消息
    /// 1.获取 video 的 Height 和 width
    /// 2.获取 video 的比例关系
    /// </summary>
    public void Receive(CmdEvent.Device_Init_Event message)
    {
        // Delivered on a worker thread, the whole handler runs on the UI thread, since it sets the
        // controls and the WPF lock window.
        if (InvokeRequired)
        {
            Invoke(() => Receive(message));
            return;
        }
        // Reverses the taskbar and Alt+Tab hiding done in Load.
        WindowsAPIHelper.ShowInTaskBarAndAltTab(Handle);
        //根据投屏的窗口类型计算窗口需要存在的 width 和 Height
        if (message.DeviceType != ValvaTo.Enums.DeviceType.Android)
        {
            // Only Android keeps the audio button, with a fixed 35-pixel column; other devices get
            // a 0-width column.
            btnAudio.Visible = false;
            topLayoutPanel.ColumnStyles[2].SizeType = SizeType.Absolute;
            topLayoutPanel.ColumnStyles[2].Width = 0;
        }
        else
        {
            btnAudio.Visible = true;
            topLayoutPanel.ColumnStyles[2].SizeType = SizeType.Absolute;
            topLayoutPanel.ColumnStyles[2].Width = Top_File_Column_Size;
        }
        // The audio warning and the navigation buttons start hidden, and the navigation buttons
        // return when the HID connection succeeds; btnBle becomes visible here for the first time.
        btnAudioWarn.Visible = false;


        btnBack.Visible = false;
        btnHome.Visible = false;
        btnTask.Visible = false;

        btnBle.Visible = true;
        deviceType = message.DeviceType;

        topLayoutPanel.ColumnStyles[1].SizeType = SizeType.Absolute;
        topLayoutPanel.ColumnStyles[1].Width = 0;
        // The JSON is parsed on every call, but its size is used only when no
        // Android_Video_Size_Event size has been stored.
        DeviceCastMsgInfo screenInfo = JsonHelper.JsonDeserializeObject<DeviceCastMsgInfo>(message.jsonData)!;
        WindowState = FormWindowState.Normal;
        if (currentVideoWidth != 0 && currentVideoHeight != 0)
        {
            SetWindow(currentVideoWidth, currentVideoHeight);
        }
        else
        {
            SetWindow(screenInfo.width, screenInfo.height);
        }

        // The lock window is told last, after the form's geometry is final.
        wpfLockWindow!.Device_Init_Event();
    }

    #endregion

    #region 设备端蓝牙状态监听
    public void Receive(CmdEvent.BluetoothStatusEvent message)
    {
        hidIsConnect = message.HidIsConnect;
        bleIsOpen = message.BleIsOpen;
        // An HID connection hides btnBle. Otherwise the plain Bluetooth image is shown when
        // Bluetooth is off or the device is unpaired, and the HID image when it is paired.
        if (message.HidIsConnect)
        {
            btnBle.Visible = false;
        }
        else
        {
            if (!message.BleIsOpen)
            {
                btnBle.BackgroundImage = ValvaTo.Properties.Resources.costBle;
            }
            else
            {
                if (!message.isPaired)
                {
                    btnBle.BackgroundImage = ValvaTo.Properties.Resources.costBle;
                }
                else
                {
                    btnBle.BackgroundImage = ValvaTo.Properties.Resources.costBleHid;
                }
            }
        }
    }
    #endregion

    #region 设备端HID连接,显示返回、主页、切换任务三个按钮
    public void Receive(CmdEvent.Device_Hid_SUCCESSED_Event message)
    {
        LogHelper.Info($"接收到 Device_Hid_SUCCESSED_Event,VisibilityHidIsConnected:{message.VisibilityHidIsConnected}");
        hidIsConnect = message.VisibilityHidIsConnected;
        // Only a true flag changes the UI; a false value is stored but leaves the buttons as they
        // are.
        if (hidIsConnect)
        {
            if (InvokeRequired)
            {
                Invoke(() =>
                {
                    DeviceHidSuccessHandle();
                });
            }
            else
            {
                DeviceHidSuccessHandle();
            }
        }
    }

    /// <summary>
    /// 设备 Hid 连接成功之后处理
    /// </summary>
    private void DeviceHidSuccessHandle()
    {
        btnBle.Visible = false;
        // Back and Task appear only for Android and AndroidPad, and Home for every device type.
        // SetToolSize runs after the visibility changes because it reads btnHome.Visible to size
        // the middle column. The final event asks for the HID window to close, and this form's own
        // handler clears TopMost.
        if (deviceType == DeviceType.Android || deviceType == DeviceType.AndroidPad)
        {
            btnBack.Visible = true;
            btnTask.Visible = true;
        }
        btnHome.Visible = true;
        SetToolSize();
        WeakReferenceMessenger.Default.Send(new ShowCastHidEvent() { Show = false });
    }

    public void Receive(CmdEvent.Device_A2dp_SUCCESSED_Event message)
    {
        // Both A2DP messages store the flag and then lay out the top bar on the UI thread through
        // Invoke.
        a2dpConnect = message.VisibilityA2dpIsConnected;
        Invoke(SetA2dp);
    }

    /// <summary>
    /// This lays out the top bar for the audio state recorded by the A2DP events.
    /// </summary>
    private void SetA2dp()
    {
        if (a2dpConnect)
        {//音频已经连接
            var ratio = GetDeviceDpi() / 96f;
            int tool_column_size = GetNewTopColumnSize();
            // Non-iOS shows the audio button, hides the warning and collapses its column; iOS only
            // sets column 2 to Percent with the pixel size as its weight.
            if (deviceType != DeviceType.IOS)
            {
                btnAudio.Visible = true;
                btnAudioWarn.Visible = false;
                topLayoutPanel.ColumnStyles[1].SizeType = SizeType.Absolute;
                topLayoutPanel.ColumnStyles[1].Width = 0;
                topLayoutPanel.ColumnStyles[2].SizeType = SizeType.Absolute;
                topLayoutPanel.ColumnStyles[2].Width = tool_column_size;
            }
            else
            {
                topLayoutPanel.ColumnStyles[2].SizeType = SizeType.Percent;
                topLayoutPanel.ColumnStyles[2].Width = tool_column_size;
            }
        }
        else
        {
            // Without audio, columns 1 and 2 are collapsed and the file-transfer column is fixed
            // at 24 pixels.
            btnAudio.Visible = false;
            topLayoutPanel.ColumnStyles[1].SizeType = SizeType.Absolute;
            topLayoutPanel.ColumnStyles[1].Width = 0;
            topLayoutPanel.ColumnStyles[3].SizeType = SizeType.Absolute;
            topLayoutPanel.ColumnStyles[3].Width = 24;
            topLayoutPanel.ColumnStyles[2].SizeType = SizeType.Absolute;
            topLayoutPanel.ColumnStyles[2].Width = 0;
        }
    }

    public void Receive(CmdEvent.Device_A2dp_DISCONNECT_Event message)
    {
        a2dpConnect = message.VisibilityA2dpIsConnected;
        Invoke(SetA2dp);
    }
    #endregion

    #region 设备端 Hid 连接断开 返回隐藏三个按钮
    public void Receive(CmdEvent.Device_Hid_DISCONNECT_Event message)
    {
        LogHelper.Info($"接收到 Device_Hid_DISCONNECT_Event,hidIsConnect:{message.VisibilityHidIsConnected}");
        hidIsConnect = message.VisibilityHidIsConnected;
        // The disconnect is handled whatever value the flag carries.
        if (InvokeRequired)
        {
            Invoke(() =>
            {
                DeviceHidDisconnectHandle();
            });
        }
        else
        {
            DeviceHidDisconnectHandle();
        }
    }

    /// <summary>
    /// 设备 Hid 连接关闭时处理
    /// </summary>
    private void DeviceHidDisconnectHandle()
    {
        // btnBle comes back and the navigation buttons hide; SetToolSize then gives the middle
        // column 80 × ratio because Home is hidden.
        btnBle.Visible = true;

        btnBack.Visible = false;
        btnHome.Visible = false;
        btnTask.Visible = false;

        SetToolSize();
    }

    #endregion

    #region 蓝牙窗口界面关闭
    public void Receive(CastWindowEvent.HidControlClosedEvent message)
    {
    }
    #endregion

    #region 中控页面退出投屏
    public void Receive(CastWindowEvent.CastExitEvent message)
    {
        // Runs in two UI steps from a worker: first the confirmation dialog closes and the
        // window's Left moves to 5000, then one second later the form and the stored state return
        // to Normal.
        Task.Run(() =>
        {
            Invoke(() =>
            {
                //这个地方退出投屏时，先关闭指令确认窗口
                if (windowDialogYesOrNoCost != null)
                {
                    windowDialogYesOrNoCost.Close();
                    // Forgotten as CastWindow_RequestClose does, so the next close click opens a
                    // new dialog.
                    windowDialogYesOrNoCost = null;
                }
                Left = 5000;
                LogHelper.Info($"接收到退出投屏窗口的消息，设置窗口位置：{Left}");
            });
            Thread.Sleep(1000);
            Invoke(() =>
            {
                WindowState = System.Windows.Forms.FormWindowState.Normal;
                CastWindowState.CurrentWindowState = FormWindowState.Normal;
            });
        });
    }

    /// <summary>
    /// 收到设备端锁屏
    /// </summary>
    /// <param name="message"></param>
    public void Receive(CmdEvent.Device_Lock_Event message)
    {
       // Both lock messages only bring the cast window to the front.
       Activate();
    }

    /// <summary>
    ///中控界面发起的锁屏
    /// </summary>
    /// <param name="message"></param>
    public void Receive(CastWindowEvent.CastLockWindowClickEvent message)
    {
        Activate();
    }

    /// <summary>
    /// 隐藏置顶窗口
    /// </summary>
    /// <param name="message"></param>
    public void Receive(ShowCastHidEvent message)
    {
        // Every ShowCastHidEvent, Show true or false, clears TopMost.
        TopMost = false;
    }


    public void Receive(CmdEvent.RequestHidControl_Event message)
    {
        // Enabling HID changes nothing here. Disabling resets the buttons as
        // DeviceHidDisconnectHandle does and clears a2dpConnect; SetA2dp is not run, so the top
        // bar keeps its audio layout until the next A2DP message.
        if (message.EnableHid)
        {
        }
        else
        {
            hidIsConnect = false;

            btnBack.Visible = false;
            btnHome.Visible = false;
            btnTask.Visible = false;


            btnBle.Visible = true;
            a2dpConnect = false;
            SetToolSize();
        }
    }

    #endregion


    private void btnResize_MouseDown(object? sender, MouseEventArgs e)
    {
        // Wired in InitializeComponent, while Load adds Main_MouseDown and Main_MouseUp to the
        // same button, so both pairs run on each press and release.
        isMouseDown = true;
    }
    private void btnResize_MouseUp(object? sender, MouseEventArgs e)
    {
        isMouseDown = false;
    }

    private void btnBle_MouseLeave(object? sender, EventArgs e)
    {
        // Restores the Bluetooth image that matches bleIsOpen after a hover.
        if (!bleIsOpen)
        {
            btnBle.BackgroundImage = ValvaTo.Properties.Resources.costBle;
        }
        else
        {
            btnBle.BackgroundImage = ValvaTo.Properties.Resources.costBleHid;
        }
    }

    /// <summary>
    /// 重置投屏窗口
    /// </summary>
    public void ResetVideoSize()
    {
        // With both sizes at 0, the next Device_Init_Event falls back to the size in its JSON.
        currentVideoHeight = 0;
        currentVideoWidth = 0;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        toolTip = new ToolTip(components);
        topLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        btnAudioWarn = new System.Windows.Forms.Button();
        buttonTransfile = new System.Windows.Forms.Button();
        btnAudio = new System.Windows.Forms.Button();
        btnNormalMax = new System.Windows.Forms.Button();
        btnMinize = new System.Windows.Forms.Button();
        btnCloseCast = new System.Windows.Forms.Button();
        btnTopmost = new System.Windows.Forms.Button();
        videoTableLayout = new System.Windows.Forms.TableLayoutPanel();
        videoHandle = new Panel();
        rootTablePanel = new System.Windows.Forms.TableLayoutPanel();
        bottomLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        btnResize = new Button();
        bottomChildTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        homePanel = new System.Windows.Forms.Panel();
        btnHome = new System.Windows.Forms.Button();
        btnBle = new System.Windows.Forms.Button();
        btnBack = new System.Windows.Forms.Button();
        btnTask = new System.Windows.Forms.Button();
        topLayoutPanel.SuspendLayout();
        videoTableLayout.SuspendLayout();
        rootTablePanel.SuspendLayout();
        bottomLayoutPanel.SuspendLayout();
        bottomChildTableLayoutPanel.SuspendLayout();
        homePanel.SuspendLayout();
        SuspendLayout();
        // 
        // toolTip
        // 
        toolTip.BackColor = Color.White;
        // 
        // topLayoutPanel
        // 
        topLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        topLayoutPanel.BackColor = Color.White;

        topLayoutPanel.ColumnCount = 10;
        rootTablePanel.SetColumnSpan(topLayoutPanel, 2);
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));

        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));

        topLayoutPanel.Controls.Add(btnAudioWarn, 1, 0);
        topLayoutPanel.Controls.Add(buttonTransfile, 3, 0);
        topLayoutPanel.Controls.Add(btnAudio, 2, 0);
        topLayoutPanel.Controls.Add(btnNormalMax, 7, 0);
        topLayoutPanel.Controls.Add(btnMinize, 6, 0);
        topLayoutPanel.Controls.Add(btnCloseCast, 8, 0);
        topLayoutPanel.Controls.Add(btnTopmost, 5, 0);
        topLayoutPanel.Location = new Point(0, 0);
        topLayoutPanel.Margin = new Padding(0);
        topLayoutPanel.Name = "topLayoutPanel";
        topLayoutPanel.RowCount = 1;
        topLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        topLayoutPanel.Size = new Size(502, Top_Tool_Column_Normal_Size);
        topLayoutPanel.TabIndex = 1;
        // 
        // btnAudioWarn
        // 
        btnAudioWarn.BackgroundImage = ValvaTo.Properties.Resources.costA2pdWarn;
        btnAudioWarn.BackgroundImageLayout = ImageLayout.Zoom;
        btnAudioWarn.Dock = DockStyle.Fill;
        btnAudioWarn.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnAudioWarn.FlatAppearance.BorderSize = 0;
        btnAudioWarn.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnAudioWarn.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnAudioWarn.FlatStyle = FlatStyle.Flat;
        btnAudioWarn.Location = new Point(8, 0);
        btnAudioWarn.Margin = new Padding(0);
        btnAudioWarn.Name = "btnAudioWarn";
        btnAudioWarn.Size = new Size(Top_File_Column_Size, Top_Tool_Column_Normal_Size);
        btnAudioWarn.TabIndex = 0;
        btnAudioWarn.UseVisualStyleBackColor = true;
        btnAudioWarn.Click += btnAudioWarn_Click;
        // 
        // buttonTransfile
        // 
        buttonTransfile.AutoSize = true;
        buttonTransfile.BackgroundImage = ValvaTo.Properties.Resources.buttonFilePath;
        buttonTransfile.BackgroundImageLayout = ImageLayout.Zoom;
        buttonTransfile.Dock = DockStyle.Fill;
        buttonTransfile.FlatAppearance.BorderColor = Color.White;
        buttonTransfile.FlatAppearance.BorderSize = 0;
        buttonTransfile.FlatAppearance.MouseDownBackColor = Color.Transparent;
        buttonTransfile.FlatAppearance.MouseOverBackColor = Color.Transparent;
        buttonTransfile.FlatStyle = FlatStyle.Flat;
        buttonTransfile.Location = new Point(78, 0);
        buttonTransfile.Margin = new Padding(0);
        buttonTransfile.Name = "buttonTransfile";
        buttonTransfile.Size = new Size(24, Top_Tool_Column_Normal_Size);
        buttonTransfile.TabIndex = 1;
        buttonTransfile.UseVisualStyleBackColor = true;
        buttonTransfile.Click += buttonTransfile_Click;
        buttonTransfile.MouseLeave += buttonTransfile_MouseLeave;
        buttonTransfile.MouseHover += buttonTransfile_MouseHover;
        // 
        // btnAudio
        // 
        btnAudio.AutoSize = true;
        btnAudio.BackgroundImage = ValvaTo.Properties.Resources.windowCostAudio;
        btnAudio.BackgroundImageLayout = ImageLayout.Zoom;
        btnAudio.Dock = DockStyle.Fill;
        btnAudio.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnAudio.FlatAppearance.BorderSize = 0;
        btnAudio.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnAudio.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnAudio.FlatStyle = FlatStyle.Flat;
        btnAudio.Location = new Point(43, 0);
        btnAudio.Margin = new Padding(0);
        btnAudio.Name = "btnAudio";
        btnAudio.Size = new Size(Top_File_Column_Size, Top_Tool_Column_Normal_Size);
        btnAudio.TabIndex = 0;
        btnAudio.UseVisualStyleBackColor = true;
        btnAudio.Click += btnAudio_Click;
        btnAudio.MouseLeave += btnAudio_MouseLeave;
        btnAudio.MouseHover += btnAudio_MouseHover;
        // 
        // btnNormalMax
        // 
        btnNormalMax.AutoSize = true;
        btnNormalMax.BackgroundImage = ValvaTo.Properties.Resources.windowMax;
        btnNormalMax.BackgroundImageLayout = ImageLayout.Zoom;
        btnNormalMax.Dock = DockStyle.Fill;
        btnNormalMax.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnNormalMax.FlatAppearance.BorderSize = 0;
        btnNormalMax.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnNormalMax.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnNormalMax.FlatStyle = FlatStyle.Flat;
        btnNormalMax.Location = new Point(446, 0);
        btnNormalMax.Margin = new Padding(0);
        btnNormalMax.Name = "btnNormalMax";
        btnNormalMax.Size = new Size(24, Top_Tool_Column_Normal_Size);
        btnNormalMax.TabIndex = 4;
        btnNormalMax.UseVisualStyleBackColor = true;
        btnNormalMax.Click += btnNormalMax_Click;
        btnNormalMax.MouseLeave += btnNormalMax_MouseLeave;
        btnNormalMax.MouseHover += btnNormalMax_MouseHover;

        // 
        // btnMinize
        // 
        btnMinize.AutoSize = true;
        btnMinize.BackgroundImage = ValvaTo.Properties.Resources.windowMin;
        btnMinize.BackgroundImageLayout = ImageLayout.Zoom;
        btnMinize.Dock = DockStyle.Fill;
        btnMinize.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnMinize.FlatAppearance.BorderSize = 0;
        btnMinize.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnMinize.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnMinize.FlatStyle = FlatStyle.Flat;
        btnMinize.Location = new Point(422, 0);
        btnMinize.Margin = new Padding(0);
        btnMinize.Name = "btnMinize";
        btnMinize.Size = new Size(24, Top_Tool_Column_Normal_Size);
        btnMinize.TabIndex = 3;
        btnMinize.UseVisualStyleBackColor = true;
        btnMinize.Click += btnMinize_Click;
        btnMinize.MouseLeave += btnMinize_MouseLeave;
        btnMinize.MouseHover += btnMinize_MouseHover;
        // 
        // btnCloseCast
        // 
        btnCloseCast.AutoSize = true;
        btnCloseCast.BackgroundImage = ValvaTo.Properties.Resources.windowClose;
        btnCloseCast.BackgroundImageLayout = ImageLayout.Zoom;
        btnCloseCast.Dock = DockStyle.Fill;
        btnCloseCast.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnCloseCast.FlatAppearance.BorderSize = 0;
        btnCloseCast.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnCloseCast.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnCloseCast.FlatStyle = FlatStyle.Flat;
        btnCloseCast.Location = new Point(470, 0);
        btnCloseCast.Margin = new Padding(0);
        btnCloseCast.Name = "btnCloseCast";
        btnCloseCast.Size = new Size(24, Top_Tool_Column_Normal_Size);
        btnCloseCast.TabIndex = 2;
        btnCloseCast.UseVisualStyleBackColor = true;
        btnCloseCast.Click += btnCloseCast_Click;
        btnCloseCast.MouseLeave += btnCloseCast_MouseLeave;
        btnCloseCast.MouseHover += btnCloseCast_MouseHover;
        // 
        // btnTopmost
        // 
        btnTopmost.AutoSize = true;
        btnTopmost.BackgroundImage = ValvaTo.Properties.Resources.buttonTopmosted;
        btnTopmost.BackgroundImageLayout = ImageLayout.Zoom;
        btnTopmost.Dock = DockStyle.Fill;
        btnTopmost.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnTopmost.FlatAppearance.BorderSize = 0;
        btnTopmost.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnTopmost.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnTopmost.FlatStyle = FlatStyle.Flat;
        btnTopmost.Location = new Point(398, 0);
        btnTopmost.Margin = new Padding(0);
        btnTopmost.Name = "btnTopmost";
        btnTopmost.Size = new Size(24, Top_Tool_Column_Normal_Size);
        btnTopmost.TabIndex = 5;
        btnTopmost.UseVisualStyleBackColor = true;
        btnTopmost.Click += btnTopmost_Click;
        btnTopmost.MouseLeave += btnTopmost_MouseLeave;
        btnTopmost.MouseHover += btnTopmost_MouseHover;
        // 
        // videoTableLayout
        // 
        videoTableLayout.BackColor = Color.Black;
        videoTableLayout.ColumnCount = 3;
        videoTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0F));
        videoTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        videoTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0F));
        videoTableLayout.Controls.Add(videoHandle, 1, 1);
        videoTableLayout.Dock = DockStyle.Fill;
        videoTableLayout.Location = new Point(0, 30);
        videoTableLayout.Margin = new Padding(0);
        videoTableLayout.Name = "videoTableLayout";
        videoTableLayout.RowCount = 3;
        videoTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
        videoTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        videoTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
        videoTableLayout.Size = new Size(502, 881);
        videoTableLayout.TabIndex = 5;
        // 
        // videoHandle
        // 
        videoHandle.BackColor = Color.Black;
        videoHandle.Dock = DockStyle.Fill;
        videoHandle.Location = new Point(0, 0);
        videoHandle.Margin = new Padding(0);
        videoHandle.Name = "videoHandle";
        videoHandle.Size = new Size(502, 881);
        videoHandle.TabIndex = 4;
        // 
        // rootTablePanel
        // 
        rootTablePanel.AutoSize = true;
        rootTablePanel.BackColor = Color.White;
        rootTablePanel.ColumnCount = 1;
        rootTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        rootTablePanel.Controls.Add(bottomLayoutPanel, 0, 2);
        rootTablePanel.Controls.Add(videoTableLayout, 0, 1);
        rootTablePanel.Controls.Add(topLayoutPanel, 0, 0);
        rootTablePanel.Dock = DockStyle.Fill;
        rootTablePanel.Location = new Point(0, 0);
        rootTablePanel.Margin = new Padding(0);
        rootTablePanel.Name = "rootTablePanel";
        rootTablePanel.RowCount = 3;
        rootTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
        rootTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        rootTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
        rootTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        rootTablePanel.Size = new Size(502, 941);
        rootTablePanel.TabIndex = 1;
        // 
        // bottomLayoutPanel
        // 
        bottomLayoutPanel.BackColor = Color.White;
        bottomLayoutPanel.ColumnCount = 4;
        bottomLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        bottomLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        bottomLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        bottomLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        bottomLayoutPanel.Controls.Add(btnResize, 3, 0);
        bottomLayoutPanel.Controls.Add(bottomChildTableLayoutPanel, 1, 0);
        bottomLayoutPanel.Dock = DockStyle.Fill;
        bottomLayoutPanel.Location = new Point(0, 911);
        bottomLayoutPanel.Margin = new Padding(0);
        bottomLayoutPanel.Name = "bottomLayoutPanel";
        bottomLayoutPanel.RowCount = 1;
        bottomLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        bottomLayoutPanel.Size = new Size(502, Top_Tool_Column_Normal_Size);
        bottomLayoutPanel.TabIndex = 0;
        // 
        // btnResize
        // 
        btnResize.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnResize.BackColor = Color.Transparent;
        btnResize.BackgroundImage = Resources.resizeBottomRight;
        btnResize.BackgroundImageLayout = ImageLayout.Stretch;
        btnResize.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnResize.FlatAppearance.BorderSize = 0;
        btnResize.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnResize.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnResize.FlatStyle = FlatStyle.Flat;
        btnResize.Location = new Point(482, 10);
        btnResize.Margin = new Padding(0, 0, 5, 5);
        btnResize.Name = "btnResize";
        btnResize.Size = new Size(15, 15);
        btnResize.TabIndex = 3;
        btnResize.UseVisualStyleBackColor = false;
        btnResize.MouseDown += btnResize_MouseDown;
        btnResize.MouseUp += btnResize_MouseUp;
        // 
        // bottomChildTableLayoutPanel
        // 
        bottomChildTableLayoutPanel.AutoSize = true;
        bottomChildTableLayoutPanel.BackColor = Color.White;
        bottomChildTableLayoutPanel.ColumnCount = 5;
        bottomChildTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
        bottomChildTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 78F));
        bottomChildTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
        bottomChildTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 78F));
        bottomChildTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
        bottomChildTableLayoutPanel.Controls.Add(homePanel, 2, 0);
        bottomChildTableLayoutPanel.Controls.Add(btnBack, 0, 0);
        bottomChildTableLayoutPanel.Controls.Add(btnTask, 4, 0);
        bottomChildTableLayoutPanel.Dock = DockStyle.Fill;
        bottomChildTableLayoutPanel.Location = new Point(95, 0);
        bottomChildTableLayoutPanel.Margin = new Padding(0);
        bottomChildTableLayoutPanel.Name = "bottomChildTableLayoutPanel";
        bottomChildTableLayoutPanel.RowCount = 1;
        bottomChildTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        bottomChildTableLayoutPanel.Size = new Size(292, Top_Tool_Column_Normal_Size);
        bottomChildTableLayoutPanel.TabIndex = 3;
        // 
        // homePanel
        // 
        homePanel.AutoSize = true;
        homePanel.BackColor = Color.White;
        homePanel.Controls.Add(btnHome);
        homePanel.Controls.Add(btnBle);
        homePanel.Dock = DockStyle.Fill;
        homePanel.Location = new Point(106, 0);
        homePanel.Margin = new Padding(0);
        homePanel.Name = "homePanel";
        homePanel.Size = new Size(80, Top_Tool_Column_Normal_Size);
        homePanel.TabIndex = 0;
        // 
        // btnHome
        // 
        btnHome.BackColor = Color.White;
        btnHome.BackgroundImage = Resources.buttonHome;
        btnHome.BackgroundImageLayout = ImageLayout.Zoom;
        btnHome.Dock = DockStyle.Fill;
        btnHome.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnHome.FlatAppearance.BorderSize = 0;
        btnHome.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnHome.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnHome.FlatStyle = FlatStyle.Flat;
        btnHome.Location = new Point(0, 0);
        btnHome.Margin = new Padding(0);
        btnHome.Name = "btnHome";
        btnHome.Size = new Size(80, Top_Tool_Column_Normal_Size);
        btnHome.TabIndex = 1;
        btnHome.UseVisualStyleBackColor = false;
        btnHome.Click += btnHome_Click;
        btnHome.MouseLeave += btnHome_MouseLeave;
        btnHome.MouseHover += btnHome_MouseHover;
        // 
        // btnBle
        // 
        btnBle.AutoSize = true;
        btnBle.BackgroundImage = ValvaTo.Properties.Resources.costBleHid;
        btnBle.BackgroundImageLayout = ImageLayout.Zoom;
        btnBle.Dock = DockStyle.Fill;
        btnBle.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnBle.FlatAppearance.BorderSize = 0;
        btnBle.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnBle.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnBle.FlatStyle = FlatStyle.Flat;
        btnBle.Location = new Point(0, 0);
        btnBle.Margin = new Padding(0, 1, 0, 1);
        btnBle.Name = "btnBle";
        btnBle.Size = new Size(80, Top_Tool_Column_Normal_Size);
        btnBle.TabIndex = 4;
        btnBle.UseVisualStyleBackColor = true;
        btnBle.Click += btnBle_Click;
        btnBle.MouseLeave += btnBle_MouseLeave;
        btnBle.MouseHover += btnBle_MouseHover;
        // 
        // btnBack
        // 
        btnBack.Anchor = AnchorStyles.None;
        btnBack.BackgroundImage = ValvaTo.Properties.Resources.buttonBack;
        btnBack.BackgroundImageLayout = ImageLayout.Zoom;
        btnBack.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnBack.FlatAppearance.BorderSize = 0;
        btnBack.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnBack.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnBack.FlatStyle = FlatStyle.Flat;
        btnBack.Location = new Point(0, 0);
        btnBack.Margin = new Padding(0);
        btnBack.Name = "btnBack";
        btnBack.Size = new Size(28, Top_Tool_Column_Normal_Size);
        btnBack.TabIndex = 0;
        btnBack.UseVisualStyleBackColor = true;
        btnBack.Click += btnBack_Click;
        btnBack.MouseLeave += btnBack_MouseLeave;
        btnBack.MouseHover += btnBack_MouseHover;
        // 
        // btnTask
        // 
        btnTask.BackgroundImage = ValvaTo.Properties.Resources.buttonTask;
        btnTask.BackgroundImageLayout = ImageLayout.Zoom;
        btnTask.Dock = DockStyle.Fill;
        btnTask.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
        btnTask.FlatAppearance.BorderSize = 0;
        btnTask.FlatAppearance.MouseDownBackColor = Color.Transparent;
        btnTask.FlatAppearance.MouseOverBackColor = Color.Transparent;
        btnTask.FlatStyle = FlatStyle.Flat;
        btnTask.Location = new Point(264, 0);
        btnTask.Margin = new Padding(0);
        btnTask.Name = "btnTask";
        btnTask.Size = new Size(28, Top_Tool_Column_Normal_Size);
        btnTask.TabIndex = 2;
        btnTask.UseVisualStyleBackColor = true;
        btnTask.Click += btnTask_Click;
        btnTask.MouseLeave += btnTask_MouseLeave;
        btnTask.MouseHover += btnTask_MouseHover;
        // 
        // CastWindow
        // 
        AutoScaleDimensions = new SizeF(11F, 24F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = Color.White;
        BackgroundImageLayout = ImageLayout.None;
        ClientSize = new Size(502, 941);
        Controls.Add(rootTablePanel);
        Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
        FormBorderStyle = FormBorderStyle.None;
        ImeMode = ImeMode.Disable;
        Margin = new Padding(6, 3, 6, 3);
        Name = "CastWindow";
        StartPosition = FormStartPosition.Manual;
        TransparencyKey = Color.Red;
        topLayoutPanel.ResumeLayout(false);
        topLayoutPanel.PerformLayout();
        videoTableLayout.ResumeLayout(false);
        rootTablePanel.ResumeLayout(false);
        bottomLayoutPanel.ResumeLayout(false);
        bottomLayoutPanel.PerformLayout();
        bottomChildTableLayoutPanel.ResumeLayout(false);
        bottomChildTableLayoutPanel.PerformLayout();
        homePanel.ResumeLayout(false);
        homePanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
