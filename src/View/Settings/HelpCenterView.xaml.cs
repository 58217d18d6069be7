/*
 * Code-behind for the help page. Its buttons copy a support address to the clipboard, open help,
 * group and feedback pages in the default browser, upload logs, and go back to the settings page.
 * The log upload is guarded by isUploading, and each outcome is reported through MainViewModel
 * toasts. The feedback link's query string is built from ComputerHelper device details and
 * AppService's version.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Enums;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;

namespace ValvaTo.View.Settings
{
    /// <summary>
    /// Interaction logic for HelpCenterView.xaml
    /// </summary>
    public partial class HelpCenterView : UserControl
    {
        /// <summary>
        /// Set only while btnUploadLog_Click awaits. Click handlers run on the UI thread, so a
        /// second click during an upload sees it set and returns.
        /// </summary>
        private bool isUploading = false;
        public HelpCenterView()
        {
            InitializeComponent();
        }

        private void ButtonCopyEmail_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText("support@helpdesk.example");
            MainViewModel.Instance.SetTostMsg("已复制到粘贴板");
        }

        private void btnCopyQQ_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo { FileName = "https://group.example/join", UseShellExecute = true });
        }

        private async void btnUploadLog_Click(object sender, RoutedEventArgs e)
        {
            if (isUploading)
                return;
            isUploading = true;
            try
            {
                // Progress text from the upload is shown as toasts while it runs; the other
                // arguments are fixed for this button.
                var updateResult = await AppService.Instance.UpdateLog(
                    (msg) =>
                    {
                        MainViewModel.Instance.SetTostMsg(msg);
                    }, "", FeedbackType.UserError, "");
                if (updateResult.Success)
                {
                    MainViewModel.Instance.SetTostMsg("上传成功");
                }
                else
                {
                    MainViewModel.Instance.SetTostMsg(updateResult.Message);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Error($"上传文件发生异常 Message:{exp.Message},StackTrace:{exp.StackTrace}");
                // A thrown upload is logged with its stack trace and shown as a failure toast; a
                // returned failure shows the result's own Message instead.
                MainViewModel.Instance.SetTostMsg("上传失败，请重试", true, 3);
            }
            finally 
            {
                // Cleared in finally, so a failed or thrown upload still lets the next click start
                // again.
                isUploading = false;
            }
        }

        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionS1006();
            Process.Start(new ProcessStartInfo { FileName = "https://help.example/helpcenter.html", UseShellExecute = true });
        }

        private void ButtonFeedback_Click(object sender, RoutedEventArgs e)
        {
            OnOpenAdvice(null);
        }

        private void OnOpenAdvice(object obj)
        {
            // Each device value is escaped for the query string, and a null value is sent as
            // empty.
            string ModelString = Uri.EscapeDataString(ComputerHelper.GetSystemProductName() ?? "");
            string DeviceId = Uri.EscapeDataString(ComputerHelper.BlueToothMac ?? "");
            string ManufacturerStr = Uri.EscapeDataString(ComputerHelper.GetSystemManufacturer() ?? "");
            string VersionCode = AppService.Instance.GetAppVersion().Split('.')[3];
            string VersionName = AppService.Instance.GetAppVersion();
            string appId = "YOUR_APP_ID";
            string queryString = $"devModel={ModelString}&devId={DeviceId}&devManufactor={ManufacturerStr}&versionCode={VersionCode}&versionName={VersionName}&appId={appId}";

            Process.Start(new ProcessStartInfo { FileName = "https://help.example/feedback.html?" + queryString, UseShellExecute = true });
        }

        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            WeakReferenceMessenger.Default.Send(new OpenSettingPageEvent());
        }
    }
}
