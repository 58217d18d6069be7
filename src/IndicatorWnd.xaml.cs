using ValvaTo.Enums;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using ValvaTo.Helper;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using System.IO;

namespace ValvaTo
{
    /// <summary>
    /// 遮罩层
    /// </summary>
    public partial class IndicatorWnd : Window
    {
        private IntPtr formHandle;
        public HwndSource indicatorhwndSource;
        string defaultLanguage = string.Empty;
        DateTime activeTime = DateTime.Now;
        DateTime deactiveTime = DateTime.Now;
        public IndicatorWnd(Window owner)
        {
            this.Owner = owner;
            InitializeComponent();
            this.Height = 0;//初始化隐藏窗口
            this.Width = 0;
            this.Left = 5000;
            owner.SizeChanged += Owner_SizeChanged;
            owner.StateChanged += Owner_StateChanged;
            owner.LocationChanged += Owner_LocationChanged;
            this.Activated += IndicatorWnd_Activated;
            this.Deactivated += IndicatorWnd_Deactivated;
            this.Loaded += IndicatorWnd_Loaded;
            window.SourceInitialized += Window_SourceInitialized;
        }

        private void IndicatorWnd_Deactivated(object sender, EventArgs e)
        {
#if DEBUG
            System.Diagnostics.Trace.WriteLine("投屏界面失去焦点");
#endif
        }/// <summary>
         /// 投屏界面获得鼠标焦点
         /// </summary>
         /// <param name="sender"></param>
         /// <param name="e"></param>
        private void IndicatorWnd_Activated(object sender, EventArgs e)
        {
#if DEBUG
            System.Diagnostics.Trace.WriteLine("投屏界面获得焦点");
#endif
        }

        private void Window_SourceInitialized(object sender, EventArgs ea)
        {
            indicatorhwndSource = (PresentationSource.FromVisual(this) as HwndSource);
            formHandle = indicatorhwndSource.Handle;
            FreelinkService.hWnd = formHandle;
            if (indicatorhwndSource != null)
            {
                indicatorhwndSource.AddHook(DragHook);
                NativeMethods.RevokeDragDrop(formHandle);
                NativeMethods.DragAcceptFiles(formHandle, true);
                NativeMethods.ChangeMessageFilter(formHandle);
            }
        }

        private void Owner_StateChanged(object sender, EventArgs e)
        {
            SyncPosition();

        }

        private void IndicatorWnd_Loaded(object sender, RoutedEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            SyncPosition();
        }

        private void Owner_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SyncPosition();
        }

        /// <summary>
        /// 同步窗口位置大小
        /// </summary>
        public void SyncPosition()
        {
            if (this.Owner.ActualHeight > (MainViewModel.TITLE_HEIGHT + MainViewModel.BOTTOM_HEIGHT))
            {
                double phoneRatio = ((CostWindow)this.Owner).phoneRatio;//当前投屏窗口的长宽比
                double computerratio = SystemParameters.WorkArea.Width / (SystemParameters.WorkArea.Height - MainViewModel.TITLE_HEIGHT - MainViewModel.BOTTOM_HEIGHT);

                if (Owner.WindowState == WindowState.Maximized)//当窗口最大化时
                {
                    Trace.WriteLine($"phoneRatio:{phoneRatio}");
                    Trace.WriteLine($"phoneRatio:{phoneRatio}");
                    if (computerratio >= phoneRatio)//当电脑长宽比大于手机投屏长宽比时，取高度为基准做投屏
                    {
                        this.Height = SystemParameters.WorkArea.Height - MainViewModel.TITLE_HEIGHT - MainViewModel.BOTTOM_HEIGHT - 8;
                        this.Width = this.Height * phoneRatio;
                        this.Left = (SystemParameters.WorkArea.Width - this.Width) / 2;
                        this.Top = 40;
                    }
                    else
                    {
                        this.Width = SystemParameters.WorkArea.Width - 4;
                        this.Height = (this.Width) / phoneRatio - 8;
                        this.Top = (SystemParameters.WorkArea.Height - this.Height) / 2;
                        this.Left = 2;
                    }
                }
                else
                {
                    this.Left = this.Owner.Left + 2;
                    this.Top = this.Owner.Top + MainViewModel.TITLE_HEIGHT;
                    this.Width = this.Owner.ActualWidth - 4;
                    this.Height = this.Width / phoneRatio;
                }
            }
        }

        #region  文件推送实现
        private IntPtr DragHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            uint count; string[] filenames;
            POINT pt;
            switch ((WinMsg)msg)
            {
                case WinMsg.WM_ACTIVATE:
                    int loWord = (int)wParam & 0xFFFF;
                    SetKeyboardToEnglish((WindowActive)loWord, WinMsg.WM_ACTIVATE.ToString());
                    break;
                case WinMsg.WM_WINDOWPOSCHANGING:
                    if (MainViewModel.Instance.SelectItem != null && MainViewModel.Instance.SelectItem.devicetype == DeviceType.IOS)
                    {
                        FreelinkService.Instance.SdkSendUiMsg(FreelinkService.hWnd, 0x0401, 4, 0xB8);
                    }
                    break;
                case WinMsg.WM_DROPFILES:
                    count = NativeMethods.DragQueryFile(wParam, UInt32.MaxValue, null, 0);
                    filenames = new string[count];
                    for (uint i = 0; i < count; i++)
                    {
                        var sb = new StringBuilder(260);
                        uint result = NativeMethods.DragQueryFile(wParam, i, sb, sb.Capacity);
                        if (result > 0)
                            filenames[i] = sb.ToString();
                    }
                    NativeMethods.DragQueryPoint(wParam, out pt);
                    //获取文件列表，开始文件传输
                    NativeMethods.DragFinish(wParam);
                    MainViewModel.Instance.DropFiles(filenames);
                    handled = true;
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }

        #endregion

        private void SetKeyboardToEnglish(WindowActive windowActive, string msg)
        {
            if (MainViewModel.Instance.SelectItem == null || !MainViewModel.Instance.SelectItem.IsCasting)
            {
                return;
            }
            if (windowActive == WindowActive.WA_ACTIVE || windowActive == WindowActive.WA_CLICKACTIVE)
            {
                #region 设置英文
                SwitchInputMethod.StoreCurrentInput();
                string language = InputLanguage.CurrentInputLanguage.Culture.Name;
                this.activeTime = DateTime.Now;

#if DEBUG
                Trace.WriteLine("窗口激活前输入法是：" + SwitchInputMethod.currentInput.Culture.Name + "，Active 窗口");
#endif
                if (language.ToLowerInvariant().Contains("cn"))
                {
                    defaultLanguage = SwitchInputMethod.cn_ZH;
                }
                else
                {
                    defaultLanguage = SwitchInputMethod.en_US;
                }
                SwitchInputMethod.SwitchToLanguageModeforEnglish(true);

                #endregion
            }
            else
            {

#if DEBUG
                Trace.WriteLine("切换窗口");
#endif
                this.deactiveTime = DateTime.Now;

                var x = deactiveTime - activeTime;

#if DEBUG
                Trace.WriteLine($"窗口状态切换时间为：{x.TotalMilliseconds}ms");
#endif
                if ((deactiveTime - activeTime).TotalMilliseconds > 500)
                {
                    #region 恢复输入法
                    bool result = defaultLanguage != SwitchInputMethod.cn_ZH;
                    SwitchInputMethod.SwitchToLanguageModeforEnglish(result);
                    #endregion
                }



            }
        }

        private void File_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(MainViewModel.Instance.SelectItem.connectip))
                {
                    MainViewModel.Instance.SetTostMsg("手机 " + MainViewModel.Instance.SelectItem.name + "的ip是空");
                    return;
                }
                bool isFile = false;
                bool isfolder = false;
                string[] s = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                if (s == null)
                {
                    MainViewModel.Instance.SetTostMsg("请正确选择文件");
                    return;
                }
                for (int i = 0; i < s.Length; i++)
                {
                    string path = s.GetValue(i).ToString();
                    if (!System.IO.Directory.Exists(path))
                    {
                        isFile = true;
                    }
                    else
                    {
                        isfolder = true;
                    }
                }
                if (isfolder)
                {
                    MainViewModel.Instance.SetTostMsg("发送文件不支持文件夹");
                    return;
                }

                long allfilelength = 0;
                var filemodels = FilePropertyHelper.GetFileList(s.ToList(), ref allfilelength);
                if (filemodels == null || filemodels.Count == 0)
                {
                    return;
                }
                MainViewModel.Instance.SendFileCmd(MainViewModel.Instance.SelectItem, s);//sdk文件传输api

            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输异常： " + ex.Message);
            }
        }

    }
}
