/*
 * Splash control that may show a timed advert. InitAd fetches SPLASH adverts, takes the first
 * whose start and end times bracket now, and either downloads its image or reuses a cached file.
 * DownloadComplete then swaps the normal grid for the advert grid, and StartCloseAD counts down
 * before hiding it. When no advert is shown or the fetch throws, CloseADAction is invoked, as it
 * is by the skip button. adFilePath and adJumpUrl carry the chosen advert from InitAd to the image
 * loader and click handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ValvaTo.Model;

namespace ValvaTo.View
{
    /// <summary>
    /// StartLoadingView.xaml 的交互逻辑
    /// </summary>
    public partial class StartLoadingView : UserControl
    {
        /// <summary>
        /// Every call goes through ?., so leaving it unset only skips the callback.
        /// </summary>
        public Action CloseADAction { get; set; }
        /// <summary>
        /// Set true on the first countdown tick; nothing in this class sets it back to false.
        /// </summary>
        public bool ShowingAD { get => showingAD; }

        string adJumpUrl = "";
        string adFilePath = "";
        bool showingAD = false;

        public StartLoadingView()
        {
            InitializeComponent();
        }

        public async Task InitAd()
        {
            try
            {
                LogHelper.Info($"获取广告");
                WebApiBizResult<List<Model.WebApi.Response.ADResponseDto>?> adResult = await WebApiHelper.Instance.GetAdFromGALRORA(Model.WebApi.Response.AdType.SPLASH);
                if (!adResult.Success)
                {
                    LogHelper.Info($"获取广告信息失败，错误信息{adResult.Message}");
                    CloseADAction?.Invoke();
                }
                if (adResult.Data != null)
                {
                    LogHelper.Info($"显示广告");
                    string imageFolder = System.IO.Path.Combine(ServiceSystem.AppFolder, "ADImages");
                    foreach (var item in adResult.Data)
                    {
                        // An advert whose start time does not parse falls into the empty branch
                        // and is skipped. One whose end time does not parse is skipped by
                        // continue.
                        if (!DateTime.TryParse(item.startTime, out var beginTime))
                        { }
                        else
                        {
                            if (!DateTime.TryParse(item.endTime, out var endTime))
                            {
                                continue;
                            }

                            // Both bounds are exclusive: now must be strictly after the start and
                            // strictly before the end.
                            if (DateTime.Now > beginTime && DateTime.Now < endTime)
                            {
                                // The cache name comes from the image URL, so the same URL maps to
                                // the same file on later starts and skips the download.
                                string filePath = System.IO.Path.Combine(imageFolder, ServiceHttp.GetHttpFileName(item.adImg));

                                if (!File.Exists(filePath))
                                {
                                    if (!System.IO.Directory.Exists(imageFolder))
                                    {
                                        System.IO.Directory.CreateDirectory(imageFolder);
                                    }
                                    // DownloadComplete is the callback that shows the image once
                                    // the download reports completion.
                                    ServiceHttp.DownloadADImage(item.adImg, filePath, DownloadComplete);
                                    adFilePath = filePath;
                                }
                                else
                                {
                                    adFilePath = filePath;
                                    // A cached file goes straight to DownloadComplete as if it had
                                    // just downloaded.
                                    DownloadComplete("", true);
                                }
                                adJumpUrl = item.jumpUrl;
                                // Only the first advert in its time window is used.
                                break;
                            }
                        }
                    }
                    // Runs once when no advert's time window contains now, none at all included.
                    if (string.IsNullOrEmpty(adFilePath))
                    {
                        CloseADAction?.Invoke();
                    }
                }
                else
                {
                    CloseADAction?.Invoke();
                }
            }
            catch (Exception exp)
            {
                LogHelper.Info($"获取广告信息发生异常,Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                CloseADAction?.Invoke();
            }
        }

        /// <summary>
        /// A false isComplete does nothing, so the normal grid stays in view. On success the image
        /// is queued, and Invoke waits for the grid switch before the countdown starts.
        /// </summary>
        private void DownloadComplete(string type, bool isComplete)
        {
            if (isComplete)
            {
                SetImageFromUrl(imageSplash, adFilePath);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    gridNormal.Visibility = Visibility.Hidden;
                    gridAd.Visibility = Visibility.Visible;
                });
                StartCloseAD();
            }
        }



        private void StartCloseAD()
        {
            Task.Run(() =>
            { 
            LogHelper.Info($"关闭广告倒计时");
            // Counts 5 down to 1 on a worker thread. Invoke is synchronous, so each label shows i
            // before the loop changes it. The first tick waits an extra 500 ms, so gridAd hides
            // after about 5 × 1000 + 500 = 5500 ms.
            for (int i = 5; i > 0; i--)
            {
                showingAD = true;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    btnCloseAD.Content = "跳过 " + i;
                });
                if (i == 5)
                {
                    System.Threading.Thread.Sleep(500);
                }
                System.Threading.Thread.Sleep(1000);
                }
            Dispatcher.BeginInvoke(() =>
            {
                gridAd.Visibility = Visibility.Hidden;
                });
            });
        }

        public void SetImageFromUrl(Image imageControl, string url)
        {
            // 此处切换到UI线程
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                // UriKind.Absolute throws for a relative path. OnLoad reads the whole image at
                // EndInit, so the file is not held open afterwards.
                bitmap.UriSource = new Uri(url, UriKind.Absolute);
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                imageControl.Source = bitmap;
            });
        }

        private void gridAd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The exact-type check means a subclass of Button goes to the link branch. Only the
            // button named btnCloseAD skips the advert, hiding this control and invoking
            // CloseADAction.
            if (e.Source.GetType() == typeof(Button))
            {
                Button btn = (Button)e.Source;
                if (btn.Name == "btnCloseAD")
                {
                    this.Visibility = Visibility.Hidden;
                    CloseADAction?.Invoke();
                }
            }
            else
            {
                // A click elsewhere opens adJumpUrl only when it parses as an absolute http or
                // https URI. Empty or other-scheme values are ignored.
                if (Uri.TryCreate(adJumpUrl, UriKind.Absolute, out var jumpUri)
                    && (jumpUri.Scheme == Uri.UriSchemeHttp || jumpUri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(new ProcessStartInfo { FileName = jumpUri.AbsoluteUri, UseShellExecute = true });
                }
            }
        }
    }
}
