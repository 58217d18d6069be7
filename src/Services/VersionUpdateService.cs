/*
 * Checks a remote service for a newer app version, offers it in a dialog, downloads the installer
 * and starts it before the app exits. CheckUpdate runs on a thread-pool task and returns an
 * UpdateEventHandle whose state tells the caller whether an update exists; only the Update state
 * carries UpdateInfo, which ShowUpdateInfo needs. DownloadToFile saves into an Installs folder
 * under the app folder and returns a state paired with either the saved path or an error message.
 * OpenInstall starts the installer and exits the app only when the shell reports a successful
 * start.
 */
using System;
using System.IO;
using ValvaTo.Helper.Utils;
using System.Threading.Tasks;
using System.Net.Http;
using System.Threading;
using ValvaTo.Model.EventHandles;
using System.Windows;
using ValvaTo.View.Dialog;
using ValvaTo.Model;
using ValvaTo.Extras;

namespace ValvaTo.Services
{
    public class VersionUpdateService
    {
        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static VersionUpdateService _versionUpdateService;

        public static VersionUpdateService Instance
        {
            get
            {
                if (_versionUpdateService == null)
                    _versionUpdateService = new VersionUpdateService();
                return _versionUpdateService;
            }
        }

        /// <summary>
        /// The result is NetworkError when offline, ServiceError when the API returns null, Update
        /// with UpdateInfo when the remote code is higher, and None otherwise.
        /// </summary>
        public Task<UpdateEventHandle> CheckUpdate()
        {
            return Task.Run(async () =>
            {
                if (!NetworkUtils.IsConnectedInternet())
                {
                    // ActionUP1004 is called only on this offline path, before NetworkError is
                    // returned.
                    LudpService.Instance.ActionUP1004();
                    return new UpdateEventHandle()
                    {
                        UpdateCheckState = UpdateCheckState.NetworkError
                    };
                }

                var account = AppService.Instance.LoginService.Account;
                // With no logged-in account, an empty AccountDto is sent so the check still runs.
                if (account == null) account = new AccountDto();

                var otaResult = await WebApiHelper.Instance.GetAppUpdate(account);
                if (otaResult == null)
                    return new UpdateEventHandle()
                    {
                        UpdateCheckState = UpdateCheckState.ServiceError
                    };

                // The test is strictly greater: remote 105 against local 104 gives Update, while
                // 104 against 104 gives None.
                if (otaResult.appVersionCode > AppService.Instance.GetVersionCode())
                    return new UpdateEventHandle()
                    {
                        UpdateInfo = otaResult,
                        UpdateCheckState = UpdateCheckState.Update
                    };
                else
                    return new UpdateEventHandle()
                    {
                        UpdateCheckState = UpdateCheckState.None
                    };

            });
        }

        /// <summary>
        /// Starts the installer with no command-line arguments.
        /// </summary>
        public void OpenInstall(string setupFilePath)
        {
            OpenInstall(setupFilePath, null);
        }

        public void OpenInstall(string setupFilePath, string args)
        {
            // Any exception from the launch or the exit request is logged and swallowed, so the
            // app keeps running.
            try
            {
                // 32 or less means the installer did not start, so the app stays open.
                if ((long)NativeMethods.ShellExecute(IntPtr.Zero, "open", setupFilePath, args, "", ShowCommands.SW_SHOWNORMAL) <= 32)
                {
                    LogHelper.Info("打开升级文件失败:" + setupFilePath);
                    return;
                }

                // The app is asked to shut down and, in the callback, ends the process with exit
                // code 0.
                MainViewModel.Instance.SystemExit(() => {
                    System.Threading.Thread.Sleep(0);
                    Environment.Exit(0);
                });
            }
            catch (Exception e)
            {
                LogHelper.Info("打开升级文件发生异常:" + e.Message);
            }
        }

        /// <summary>
        /// updateResult must hold UpdateInfo, meaning an Update result, or reading its fields
        /// throws.
        /// </summary>
        public void ShowUpdateInfo(UpdateEventHandle updateResult)
        {
            var message = updateResult.Msg;
            var version = "v" + updateResult.UpdateInfo.appVersionName;
            var description = updateResult.UpdateInfo.updateContents;

            //弹出提示框
            WindowDialogUpdate dialog = new WindowDialogUpdate(message, version, description, "立即更新", !updateResult.IsForce, "取消");
            // The cancel button exists only for a non-forced update, and any result other than
            // true ends here.
            if (dialog.ShowDialog() != true) return;
            // While VisibilityCosting is true, the download is refused and a toast is shown
            // instead.
            if (MainViewModel.Instance.VisibilityCosting)
            {
                MainViewModel.Instance.SetTostMsg("请先停止投屏",false,3);
                return;
            }
            // The progress dialog gets the download URL, name and size, and allows cancelling only
            // when the update is not forced.
            WindowDialogProgress progress = new WindowDialogProgress(updateResult.UpdateInfo.downloadUrl, updateResult.UpdateInfo.appName, updateResult.UpdateInfo.appSize, !updateResult.IsForce);

            progress.ShowDialog();
        }

        public Task<(DownloadTaskState taskState, string msg)> DownloadToFile(string url, string fileName, IProgress<long> progress, CancellationToken ct)
        {
            var downloadFolder = ServiceSystem.AppFolder + @"\Installs";
            // The file name of the URL's path without its query, or the caller's where the path
            // ends in none.
            var filename = Path.GetFileName(url.Split('?', '#')[0]);
            if (string.IsNullOrEmpty(filename)) filename = fileName;
            // If ct is already cancelled when the task starts, the returned task is cancelled
            // rather than yielding Canceled.
            return Task.Run(async () =>
            {
                try
                {
                    if (!Directory.Exists(downloadFolder)) Directory.CreateDirectory(downloadFolder);

                    var filePath = downloadFolder + @"\" + filename;
                    var fileSize = -1L;
                    using var client = new HttpClient();
                    // ResponseHeadersRead streams the body instead of buffering it, and a
                    // non-success status throws and is reported as Error.
                    using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct);
                    response.EnsureSuccessStatusCode();
                    if (response.Content.Headers.ContentLength.HasValue)
                        fileSize = response.Content.Headers.ContentLength.Value;

                    if (response.Content.Headers.ContentDisposition != null)
                    {
                        var name = response.Content.Headers.ContentDisposition.FileName?.Replace("\"", "");
                    }

                    using var streamToReadFrom = await response.Content.ReadAsStreamAsync();
                    // FileMode.Create overwrites an earlier download that has the same name.
                    using var streamToWriteTo = File.Open(filePath, FileMode.Create, FileAccess.Write);
                    await streamToReadFrom.CopyToAsync(streamToWriteTo, progress, ct);

                    // On success the message slot holds the saved path, and on failure it holds
                    // the exception message.
                    return (DownloadTaskState.Finished, filePath);
                }
                catch (OperationCanceledException timeoutEx) when (!ct.IsCancellationRequested)
                {
                    // HttpClient reports its own time-out as a cancellation.
                    return (DownloadTaskState.Timeout, timeoutEx.Message);
                }
                catch (OperationCanceledException cancelEx)
                {
                    // This branch runs only when the caller's token was cancelled.
                    return (DownloadTaskState.Canceled, cancelEx.Message);
                }
                catch (TimeoutException timeoutEx)
                {
                    return (DownloadTaskState.Timeout, timeoutEx.Message);
                }
                catch (Exception ex)
                {
                    // Covers every other failure, including HTTP status errors and file-system
                    // errors.
                    return (DownloadTaskState.Error, ex.Message);
                }
            }, ct);
        }
    }
}
