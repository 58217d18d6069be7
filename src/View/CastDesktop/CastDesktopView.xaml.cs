/*
 * Runs the floating desktop-cast control window, which folds itself into a narrow side strip after
 * ten idle seconds and unfolds when its button is clicked. Window events drive the countdown
 * timer: activation on first show, deactivation and mouse leave start it, while mouse enter and
 * later activations stop it. Closing by the user asks for confirmation and broadcasts a stop
 * message. Any of the five stop messages it subscribes to closes it without that prompt, through
 * CloseWindow clearing showClose first.
 */
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Model.Capture;
using ValvaTo.Model.EventHandles;
using ValvaTo.Model.EventHandles.CastDesktopEvent;
using ValvaTo.ViewModel.CastDesktop;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo.View.CastDesktop;

/// <summary>
/// CastDesktopView.xaml 的交互逻辑
/// </summary>
public partial class CastDesktopView : Window, IRecipient<StopPCCastEvent>,
    IRecipient<StopCaptureDesktopByPhoneEvent>,
    IRecipient<StopCaptureDesktopByPrepareWindowEvent>,
    IRecipient<StopPCConnectFromPrepareWindowEvent>,
    IRecipient<StopCaptureDesktopFromFloatToolEvent>
{
    /// <summary>
    /// Cursor positions relative to this window, used by the button's vertical drag logic.
    /// </summary>
    private Point m_currentPoint;

    private Point m_StartPoint;

    /// <summary>
    /// True while a user close must be confirmed; CloseWindow clears it so closes triggered by
    /// messages skip the dialog.
    /// </summary>
    bool showClose = true;

    /// <summary>
    /// Pixel distance the cursor must travel with the button held before a press counts as a drag
    /// instead of a click.
    /// </summary>
    const double postMove = 1;

    private bool dragging;

    bool isFirst = false; // 判断是否为第一次启动

    /// <summary>
    /// Last position of the window while the full cast panel was showing; restored when the side
    /// strip is clicked.
    /// </summary>
    private Point position;

    /// <summary>
    /// Countdown that collapses the window to the side strip after one interval without being
    /// restarted or stopped.
    /// </summary>
    System.Windows.Threading.DispatcherTimer timer;

    public CastDesktopView()
    {
        InitializeComponent();
        Deactivated += CastDesktopView_Deactivated;
        Activated += CastDesktopView_Activated;
        LocationChanged += CastDesktopView_LocationChanged;
        Loaded += CastDesktopView_Loaded;
        Unloaded += CastDesktopView_Unloaded;
        Closing += CastDesktopView_Closing;
        ShowInTaskbar = false;

        // The weak messenger does not keep the window alive; the Unloaded handler removes these
        // registrations.
        WeakReferenceMessenger.Default.Register<StopPCCastEvent>(this);
        WeakReferenceMessenger.Default.Register<StopCaptureDesktopByPhoneEvent>(this);
        WeakReferenceMessenger.Default.Register<StopCaptureDesktopByPrepareWindowEvent>(this);
        WeakReferenceMessenger.Default.Register<StopPCConnectFromPrepareWindowEvent>(this);
        WeakReferenceMessenger.Default.Register<StopCaptureDesktopFromFloatToolEvent>(this);

        //初始化timer计数器 判断剩余是否超过10秒,如果超过则缩小
        timer = new System.Windows.Threading.DispatcherTimer();
        timer.Interval = TimeSpan.FromSeconds(10);
        timer.Tick += Timer_Tick;
        // A closed window's countdown stops, so it no longer touches the window.
        Closed += (s, e) => timer.Stop();
        // Lets the first Activated start the countdown, so a newly shown window collapses if left
        // alone.
        isFirst = true;
    }

    private void CastDesktopView_Unloaded(object sender, RoutedEventArgs e)
    {
        WeakReferenceMessenger.Default.Unregister<StopPCCastEvent>(this);
        WeakReferenceMessenger.Default.Unregister<StopCaptureDesktopByPhoneEvent>(this);
        WeakReferenceMessenger.Default.Unregister<StopCaptureDesktopByPrepareWindowEvent>(this);
        WeakReferenceMessenger.Default.Unregister<StopPCConnectFromPrepareWindowEvent>(this);
        WeakReferenceMessenger.Default.Unregister<StopCaptureDesktopFromFloatToolEvent>(this);
    }

    /// <summary>
    /// Collapses to the side strip: the window is narrowed to the strip's width and pushed to the
    /// right edge of the work area so that only btnChange's width remains on screen.
    /// </summary>
    private void Timer_Tick(object sender, EventArgs e)
    {
        // 定时器执行的代码  强制隐藏
        gridCast.Visibility = Visibility.Hidden;
        gridSide.Visibility = Visibility.Visible;
        Width = gridSide.ActualWidth;
        Top = Top;
        Left = SystemParameters.WorkArea.Right - btnChange.Width;
        Topmost = true;
    }

    private void CastDesktopView_Activated(object? sender, EventArgs e)
    {
        // Only the first activation starts the countdown; any later activation means the user is
        // interacting, so it is paused.
        if (isFirst)
        {
            isFirst = false;
            timer.Start();
        }
        else
        {
            timer.Stop();
        }
    }

    /// <summary>
    /// Without confirmation the close proceeds; with it, Yes lets the close continue and No cancels
    /// it.
    /// </summary>
    private void CastDesktopView_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        if (showClose)
        {
            // The Yes path sends StopCaptureDesktopFromFloatToolEvent, which this window also
            // receives, so it ends up in CloseWindow as well.
            ShowWindowYesOrNo("当前正在投屏，是否确认退出",
                    "确认",
                    "取消",
                    () =>
                    {
                        // 停止投屏
                        WeakReferenceMessenger.Default.Send(new StopCaptureDesktopFromFloatToolEvent()
                        {
                            CastDesktopFlowType = (DataContext as CastDesktopViewModel).FlowType,
                        });
                    },
                    () =>
                    {
                        e.Cancel = true;
                    });
        }
    }

    /// <summary>
    /// Marshals to the UI thread, replaces any open dialog, and runs at most one of the two
    /// callbacks after closing the dialog.
    /// </summary>
    public void ShowWindowYesOrNo(string message, string buttonConfirmText, string buttonCancelText,
    System.Action? actionYes = null, System.Action? actionNo = null)
    {
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            // 如果已经存在窗体的话，先关闭
            if (windowDialogYesOrNo != null)
            {
                windowDialogYesOrNo.Close();
                windowDialogYesOrNo = null;
            }
            windowDialogYesOrNo = new WindowDialogYesOrNo("提示", message, buttonConfirmText, buttonCancelText);
            (windowDialogYesOrNo.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) =>
            {
                if (r == ButtonResult.Yes)
                {
                    windowDialogYesOrNo.Close();
                    actionYes?.Invoke();
                }
                else
                {
                    windowDialogYesOrNo.Close();
                    actionNo?.Invoke();
                }
            };
            windowDialogYesOrNo.ShowShadeDialog();
        });
    }

    WindowDialogYesOrNo? windowDialogYesOrNo = null;

    /// <summary>
    /// Sizes the window to the full cast panel, then adds the tool-window extended style to the
    /// existing styles with a bitwise OR.
    /// </summary>
    private void CastDesktopView_Loaded(object sender, RoutedEventArgs e)
    {
        // 设置窗口为工具窗口，不显示在ALT+TAB窗口
        Width = gridCast.ActualWidth;
        System.Windows.Interop.WindowInteropHelper wndHelper = new System.Windows.Interop.WindowInteropHelper(this);
        int exStyle = (int)WindowsAPIHelper.GetWindowLong(wndHelper.Handle, (int)WindowsAPIHelper.GWL.ExStyle);
        exStyle |= (int)WindowsAPIHelper.ExtendedWindowStyles.WS_EX_TOOLWINDOW;
        WindowsAPIHelper.SetWindowLong(wndHelper.Handle, (int)WindowsAPIHelper.GWL.ExStyle, exStyle);
    }

    private void CastDesktopView_LocationChanged(object sender, EventArgs e)
    {
        // Skipped while collapsed, so the side strip's location never overwrites the position to
        // restore.
        if (gridCast.Visibility == Visibility.Visible)
        {
            position = new Point
            {
                X = Left,
                Y = Top
            };
        }
    }

    private void CastDesktopView_Deactivated(object? sender, EventArgs e)
    {
        timer.Start();
    }

    /// <summary>
    /// 拖动窗口
    /// </summary>
    private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        DragMove();

    }
    /// <summary>
    /// Resets the drag state on every press; only PreviewMouseMove can set it again.
    /// </summary>
    private void btnChange_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton != MouseButton.Left)
            return;
        dragging = false;
        this.m_StartPoint = e.GetPosition(this);

    }

    /// <summary>
    /// A release after a drag is swallowed so the button does not act on it; a release without a
    /// drag expands the panel.
    /// </summary>
    private void btnChange_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (dragging)
        {
            dragging = false;
            e.Handled = true;
            Button btn = sender as Button;
            btn.ReleaseMouseCapture();
        }
        else
        {


            // Unfolds: shows the cast panel, moves back to the saved position and drops Topmost,
            // which the collapse had set.
            gridCast.Visibility = Visibility.Visible;
            gridSide.Visibility = Visibility.Hidden;
            Left = position.X;
            Top = position.Y;
            Topmost = false;
        }
    }

    private void btnChange_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        m_currentPoint = e.GetPosition(this);

        // Once dragging, further moves keep dragging even under the threshold, as long as the left
        // button stays down.
        if (((m_currentPoint - this.m_StartPoint).Length > postMove || dragging) && e.LeftButton == MouseButtonState.Pressed)
        {
            dragging = true;

            // Only the vertical offset is applied, so the strip stays on the screen edge; e.g. a
            // start at Y 10 and cursor at Y 14 moves the window down 4, bringing the cursor back
            // near Y 10 relative to the window.
            this.Top += this.m_currentPoint.Y - this.m_StartPoint.Y;

        }
    }

    /// <summary>
    /// Each stop message closes the window through CloseWindow, so no confirmation is shown.
    /// </summary>
    public void Receive(StopPCCastEvent message)
    {
        LogHelper.Info($"接收到{nameof(StopPCCastEvent)} 的请求，执行停止投屏");
        CloseWindow();
    }


    /// <summary>
    /// Leaving the window restarts the ten-second countdown.
    /// </summary>
    private void Window_MouseLeave(object sender, MouseEventArgs e)
    {
        timer.Start();
    }

    /// <summary>
    /// Hovering keeps the window expanded by pausing the countdown.
    /// </summary>
    private void Window_MouseEnter(object sender, MouseEventArgs e)
    {
        timer.Stop();
    }

    public void Receive(StopCaptureDesktopByPhoneEvent message)
    {
        LogHelper.Info($"接收到{nameof(StopCaptureDesktopByPhoneEvent)} 的请求，隐藏悬浮球");
        CloseWindow();
    }

    public void Receive(StopCaptureDesktopByPrepareWindowEvent message)
    {
        LogHelper.Info($"接收到 {nameof(StopCaptureDesktopByPrepareWindowEvent)} 的请求，隐藏悬浮球");
        CloseWindow();
    }

    public void Receive(StopPCConnectFromPrepareWindowEvent message)
    {
        LogHelper.Info($"接收到 {nameof(StopPCConnectFromPrepareWindowEvent)} 的请求，隐藏悬浮球");
        CloseWindow();
    }

    /// <summary>
    /// 监听悬浮窗里停止投屏的消息，隐藏悬浮球
    /// </summary>
    public void Receive(StopCaptureDesktopFromFloatToolEvent message)
    {
        LogHelper.Info($"接收到 {nameof(StopCaptureDesktopFromFloatToolEvent)} 的请求，隐藏悬浮球");
        CloseWindow();
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    private void CloseWindow()
    {
        // Queued on the dispatcher so the close happens outside the message handler; showClose is
        // cleared first so Closing does not ask again.
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            this.showClose = false;
            this.Close();
        }));
    }
}
