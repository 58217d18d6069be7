/*
 * Download dialog for an update package. On load it awaits VersionUpdateService.DownloadToFile
 * with the url, file name, a progress callback and a cancellation token, and the progress bar
 * shows each reported value as a percentage of the expected size. A finished exe is opened
 * directly. Any other finished file first goes through the FreelinkService calls, then is passed
 * to ValvaTo.Upgrade.exe as base64-encoded JSON. A timeout shows a network error message, and the
 * window closes once the download call returns. Cancel reports to LudpService, cancels the token
 * and sets DialogResult to false.
 */
using ValvaTo.Helper;
using ValvaTo.Services;
using System;
using System.IO;
using System.Threading;
using System.Windows;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogProgress.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogProgress : WindowShade
    {
        private readonly IProgress<long> _progressIndicator;
        private readonly CancellationTokenSource _cts;

        private readonly string _url;
        private readonly string _fileName;
        private readonly long _size;
        public WindowDialogProgress(string url,string fileName,long size,bool isDisplayCancel=true)
        {
            InitializeComponent();
            _cts = new CancellationTokenSource();
            // Progress<T> posts each report to the synchronization context captured here, the UI
            // thread.
            _progressIndicator = new Progress<long>(ReportProgress);
            _url = url;
            _fileName = fileName;
            _size = size;
            this.btnCancel.Visibility = isDisplayCancel ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ReportProgress(long  value)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Example: with _size 2000 and a reported 500, the bar gets 500 / 2000 * 100 = 25.
                // The double cast keeps the division fractional.
                this.progressBar.Value = (double)value / _size * 100;
            });
            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionUP1006();
            _cts?.Cancel();
            // Setting DialogResult requires the window to have been opened with ShowDialog;
            // otherwise WPF throws InvalidOperationException.
            DialogResult = false;
            Close();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionUP1005();
            (DownloadTaskState, string) result = await VersionUpdateService.Instance.DownloadToFile(_url, _fileName, _progressIndicator, _cts.Token);
            // Any state other than Finished or Timeout falls through to Close with no message.
            if (result.Item1 == DownloadTaskState.Finished)
            {
                //下载成功后调起安装固件
                try
                {
                    FreelinkService.Instance.IntWatcher(false);
                    FreelinkService.Instance.SdkDestorySmlInterface();
                    FileInfo fi = new FileInfo(result.Item2);
                    // Extension includes the dot, as in ".exe", and Contains also matches any
                    // longer extension holding "exe".
                    if (fi.Extension.Contains("exe"))
                    {
                        VersionUpdateService.Instance.OpenInstall(result.Item2);
                    }
                    else
                    {
                        // The file path and the UI executable name are serialised to JSON, UTF-8
                        // encoded and base64 encoded, so they travel as one argument without
                        // quotes or spaces.
                        string json = JsonHelper.JsonSerializerObject(new { filepath = result.Item2, pno = "ValvaTo.UI.exe" });
                        var bytes = System.Text.UTF8Encoding.UTF8.GetBytes(json);
                        var base64 = Convert.ToBase64String(bytes);
                        VersionUpdateService.Instance.OpenInstall(Path.Combine(ComputerHelper.AssemblyDirectory(), "ValvaTo.Upgrade.exe"), base64);
                    }
                }
                catch (Exception ex)
                {
                    // An install failure shows a toast through MainViewModel for 3, and the window
                    // then closes as usual.
                    MainViewModel.Instance.SetTostMsg($"打开安装失败。（{ex.Message}）", false, 3);
                }
            }
            else if (result.Item1 == DownloadTaskState.Timeout)
            {
                
                var msgDialog = new MessageBoxDialog("无法连接网络，请检查网络连接", false, false);

                msgDialog.ShowDialog();
            }

            // In the timeout case this runs only after the message dialog is dismissed, because
            // ShowDialog blocks.
            Close();
        }
    }
}
