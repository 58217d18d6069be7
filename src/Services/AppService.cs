/*
 * Holds app-wide settings, cached device identity and the active login service in one lazily
 * created singleton, plus helpers for UI dispatch, timeouts, driver commands, log upload, network
 * and version checks. Instance loads the user settings on first access, and IsMember reads them.
 * CheckAccount sets LoginService, which UpdateLog later reads for the feedback account fields.
 * UpdateLog copies the current logs and today's SDK logs into "-copy" folders and zips them
 * through ZipFolders. It then uploads the zip, deletes the temporary files and posts feedback with
 * the returned url.
 */
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Enums;
using ValvaTo.Interfaces;
using ValvaTo.Model;
using System;
using System.Security.Cryptography;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.IO.Compression;
using ValvaTo.Model.Order;

namespace ValvaTo.Services
{
    public class AppService
    {
        public readonly string EvritraAppId = "YOUR_APP_ID";
        public readonly string CompanyId = "YOUR_COMPANY_ID";
        public readonly string OsType = "Windows";
        public readonly string OsVersion = ComputerHelper.GetWindowsVersion();
        public readonly string AppVersionName = "享屏 windows";
        /// <summary>
        /// Read once when the instance is built, so a later change to the configured server url is
        /// not seen here; a blank configured value falls back to the fixed default.
        /// </summary>
        public readonly string ApiEvritraUrl = string.IsNullOrWhiteSpace(AppConfigHelper.ServerUrl) ? "https://account-api.example" : AppConfigHelper.ServerUrl;
        /// <summary>
        /// Taken from the executing assembly's metadata; GetAppVersion builds its string from
        /// ComputerHelper instead.
        /// </summary>
        public readonly System.Version AppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

        /// <summary>
        /// Filled only by the Instance getter on first access and not refreshed anywhere in this
        /// class; while it stays null, IsMember returns false.
        /// </summary>
        private SettingsModel? _settingsModel = null;
        public readonly string MDNS_Service_Type = "_valvato._tcp.local.";

        public ILoginService? LoginService;

        /// <summary>
        /// Default lifetime in milliseconds for CreateCancellationTokenSource.
        /// </summary>
        private const int WAIT_TIME = 5000;

        /// <summary>
        /// Minimum peer version codes for the data-transfer protocol, compared in
        /// UseTransDataInterface; for example an Android peer reporting 147 is refused and 148 is
        /// accepted.
        /// </summary>
        public readonly int TransDataAndroidVersion = 148;
        public readonly int TransDataiOSVersion = 296;

        public readonly double SmartControlWidth = 1920;
        public readonly double SmartControlHeight = 1080;

        public double SmartControlCalcWidthRatio = 0;
        public double SmartControlCalcHeightRatio = 0;

        /// <summary>
        /// Evaluated on every read, unlike ApiEvritraUrl. A configured url wins; otherwise the RC
        /// flag picks between the two fixed hosts.
        /// </summary>
        public string ApiServerUrl
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(AppConfigHelper.ServerUrl))
                {
                    return AppConfigHelper.ServerUrl;
                }
                else if (AppConfigHelper.IsRC)
                {
                    return "https://business.example/active";
                }
                else
                {
                    return "https://test-business.example";
                }
            }
        }

        public bool IsMember
        {
            // Only a stored value of exactly 1 counts as a member; any other value, or missing
            // settings, gives false.
            get { return _settingsModel?.IsMember == 1; }
        }

        /// <summary>
        /// Calling the constructor directly skips the settings load done in Instance, so such an
        /// object reports IsMember as false.
        /// </summary>
        public AppService() { }
        private static AppService _appService = null;
        public static AppService Instance
        {
            get
            {
                // First access creates the object and loads the user settings once; every later
                // access returns that same object.
                if (null == _appService)
                {
                    _appService = new AppService();
                    _appService._settingsModel = SettingsService.Instance.GetUserSettings();
                }
                return _appService;
            }
        }

        public const string EVRITRA = "EVRITRA";

        /// <summary>
        /// The device fields cache values from ServiceSystem; a blank value means "not fetched
        /// yet", so a getter whose lookup returns blank queries again on the next call.
        /// </summary>
        private string devicemanufactor = "";

        private string deviceId = "";

        private string deviceModel = "";

        private string deviceName = "";

        private string BLMac = "";

        public string GetDeviceManufactur()
        {
            if (string.IsNullOrWhiteSpace(devicemanufactor))
            {
                devicemanufactor = ServiceSystem.GetManufactor();
            }
            return devicemanufactor;
        }

        public string GetDeviceId()
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                deviceId = ServiceSystem.GetDeviceId();
            }
            return deviceId;
        }

        public string GetDeviceModel()
        {
            if (string.IsNullOrWhiteSpace(deviceModel))
            {
                deviceModel = ServiceSystem.GetDeviceModel();
            }
            return deviceModel;
        }

        public string GetPCName()
        {
            // Queries the system on every call, unlike GetDeviceName, which caches and can be
            // overridden through SetDeviceName.
            return ServiceSystem.GetDeviceName();
        }

        /// <summary>
        /// 获取设备名称
        /// </summary>
        public string GetDeviceName()
        {
            // Returns the name set by SetDeviceName if one was given; otherwise it fetches the
            // system name once and caches it.
            if (string.IsNullOrWhiteSpace(deviceName))
            {
                deviceName = ServiceSystem.GetDeviceName();
            }
            return deviceName;
        }

        public void SetDeviceName(string name)
        {
            // Setting a blank name makes the next GetDeviceName call fetch the system name again.
            deviceName = name;
        }

        public async Task<string> GetBluetoothMac()
        {
            if (string.IsNullOrWhiteSpace(BLMac))
            {
                // Same lazy caching as the other device getters, but the lookup is awaited.
                BLMac = await ServiceSystem.GetBluetoothMac();
            }
            return BLMac;
        }

        public async void CheckAccount()
        {
            try
            {
                var se = SettingsService.Instance.GetUserSettings();
                // A settings version of 0, or an earlier EVRITRA login, keeps the EVRITRA
                // service when a user id is stored. Otherwise the choice depends on whether this
                // PC reports itself as EVRITRA.
                if (se.Version == 0 || se.LoginType == LoginType.EVRITRA)
                {
                    if (string.IsNullOrWhiteSpace(se.UserId))
                    {
                        // With a settings version of 0 or an EVRITRA login but no stored user id,
                        // the service type follows PCIsEvritra, the same as the else branch.
                        LoginService = Login.LoginServiceFactory.CreateService(ServiceSystem.PCIsEvritra() ? LoginType.EVRITRA : LoginType.GALRORA);
                    }
                    else
                    {
                        LoginService = Login.LoginServiceFactory.CreateService(LoginType.EVRITRA);
                    }
                }
                else
                {
                    LoginService = Login.LoginServiceFactory.CreateService(ServiceSystem.PCIsEvritra() ? LoginType.EVRITRA : LoginType.GALRORA);
                }
                // The pages that follow the account take the new service.
                WeakReferenceMessenger.Default.Send(new Model.EventHandles.LoginServiceUpdateEvent());

                // Membership is checked only for a signed-in user, or one stored from the last
                // session. Because the method is async void, callers cannot await it, and
                // LoginService may still be null or the previous service for a short time after
                // the call.
                if (LoginService.IsLogin || !string.IsNullOrWhiteSpace(se.UserId))
                    await LoginService.VerifyMember();
            }
            catch (Exception exp)
            {
                LogHelper.Error("CheckAccount 发生异常，Message:" + exp.Message + ",Stacktrace:" + exp.StackTrace);
                // On any failure a EVRITRA service is still set, so later code that reads
                // LoginService has an object to use.
                LoginService = Login.LoginServiceFactory.CreateService(LoginType.EVRITRA);
            }
            finally
            {

            }
        }
        public string GetAppVersion()
        {
            string version = ComputerHelper.GetCurrentFileVersion();
            if (AppConfigHelper.IsRC)
            {
                return version;
            }
            else
            {
                return "0.0." + version.Split('.')[2] + "." + version.Split('.')[3];
            }
        }
        public int GetVersionCode()
        {
            return Convert.ToInt16(GetAppVersion().Split('.')[3]);
        }

        public string GetSDKVersion()
        {
            // Reads the value held by the MainViewModel singleton at call time.
            return MainViewModel.Instance.SdkVersion;
        }

        public void DispatcherInvoke(Action action)
        {
            // On the UI thread the action runs inline. From any other thread Dispatcher.Invoke
            // blocks the caller until the action has finished on the UI thread. A null action does
            // nothing.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                action?.Invoke();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    action?.Invoke();
                });
            }
        }

        public CancellationTokenSource CreateCancellationTokenSource(int waiTime = WAIT_TIME)
        {
            // The source cancels itself after waiTime milliseconds (5000 by default); the caller
            // owns it and should dispose it.
            return new CancellationTokenSource(waiTime);
        }

        public void TraceWriteline(string message)
        {
            // Prefixes local time with milliseconds, so entries written close together can still
            // be ordered.
            System.Diagnostics.Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + ": " + message);
        }


        /// <summary>
        /// Resolved once when the instance is built and used to locate InfDefaultInstall.exe.
        /// </summary>
        public readonly string windowsPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);

        public void DriverInstall(string driverFile)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardInput = false;
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            process.StartInfo.ErrorDialog = false;
            process.StartInfo.FileName = "cmd.exe";
            // Quotes are removed because the path is wrapped in quotes on the command line below;
            // a null path becomes an empty quoted argument.
            string safeDriverFile = (driverFile ?? "").Replace("\"", "");
            // The "&" makes cmd run devcon rescan whether or not the install step succeeded.
            process.StartInfo.Arguments = "/c " + windowsPath + "\\System32\\InfDefaultInstall.exe \"" + safeDriverFile + "\" & devcon rescan";
            process.Start();

            // Both redirected streams are read asynchronously with no handlers attached. The
            // output is thrown away, but the pipes keep draining while WaitForExit blocks.
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();


            // Blocks the calling thread with no timeout until cmd and both commands have finished.
            process.WaitForExit();

            if (process.ExitCode == 0)
            {
                System.Diagnostics.Debug.WriteLine($"The Devon driver update was successful");
            }
            else
            {
                System.Diagnostics.Debug.WriteLine($"Failed to update Devon driver and completed using the \"devcon rescan\" command");
            }
            process.Dispose();
        }

        public void RescanDeviceManagement()
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardInput = false;
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            process.StartInfo.ErrorDialog = false;
            process.StartInfo.FileName = "cmd.exe";
            // Only rescans devices through devcon and installs no driver; the output is drained
            // and discarded the same way as in DriverInstall.
            process.StartInfo.Arguments = "/c devcon rescan";


            process.StartInfo.Verb = "RunAs";


            process.Start();

            process.BeginErrorReadLine();
            process.BeginOutputReadLine();


            process.WaitForExit();

            if (process.ExitCode == 0)
            {
                System.Diagnostics.Debug.WriteLine($"Rescan driver successfully");
            }
            else
            {
                System.Diagnostics.Debug.WriteLine($"The driver rescan failed");
            }
            process.Dispose();
        }

        /// <summary>
        /// Returns a failure result rather than throwing: every exception, including a null
        /// LoginService when feedback is built, ends in the catch below. A success needs both the
        /// upload url and a feedback call that does not throw.
        /// </summary>
        public async Task<BizResult<bool>> UpdateLog(Action<string> tostMsg, string logContent = "", FeedbackType feedback = FeedbackType.UserError, string errorCode = "")
        {
            try
            {
                LogHelper.Info($"上报日志: Content:{logContent},Feedback:{feedback},errorCode:{errorCode}");
                // When LogHelper gives no path, the method falls back to today's folder under
                // AppFolder\logs and fails early if that folder is missing.
                string currentLogFilePath = LogHelper.GetLogFilePath();
                if (string.IsNullOrWhiteSpace(currentLogFilePath))
                {
                    LogHelper.Info("没有找到 LogHelper 的文件路径");
                    currentLogFilePath = Path.Combine(ServiceSystem.AppFolder, "logs", DateTime.Now.ToString("yyyy-MM-dd"));
                    if (!Directory.Exists(currentLogFilePath))
                    {
                        LogHelper.Info(currentLogFilePath + " 不存在");
                        return BizResult.BuildFailure<bool>("没有找到日志文件夹:" + currentLogFilePath, 0);
                    }
                }

                // The parent of the log path is the folder that gets copied; for a file
                // ...\logs\app.log this is ...\logs.
                var logDirectoryPath = Directory.GetParent(currentLogFilePath).FullName;

                string sdkLogPath = System.IO.Path.Combine(ServiceSystem.AppFolder, "logs", "xpsdk");

                // The copies sit beside the originals with a "-copy" suffix. The zip name carries
                // the current tick count, so repeated calls do not collide with an earlier
                // archive.
                string copyLogPath = logDirectoryPath + "-copy";
                string copySdkLogPath = sdkLogPath + "-copy";
                string zipFilePath = logDirectoryPath + "-" + DateTime.Now.Ticks.ToString() + ".zip";

                // Leftover copies are removed before copying, because CopyTo without overwrite and
                // ZipFolders.CompressFolders both throw on files that already exist.
                if (File.Exists(zipFilePath))
                {
                    File.Delete(zipFilePath);
                }

                if (Directory.Exists(copyLogPath))
                    Directory.Delete(copyLogPath, true);
                if (Directory.Exists(copySdkLogPath))
                    Directory.Delete(copySdkLogPath, true);

                // With recursive set to false, only the top-level files of the log folder are
                // copied.
                CopyDirectory(logDirectoryPath, copyLogPath, false);
                // loop copy
                Directory.CreateDirectory(copySdkLogPath);
                // Only SDK log files whose names start with today's yyyyMMdd are copied. A missing
                // SDK folder makes GetFiles throw into the outer catch.
                DirectoryInfo directInfo = new DirectoryInfo(sdkLogPath);
                foreach (FileInfo info in directInfo.GetFiles())
                {
                    // A file that fails to copy, for example one locked by a writer, is skipped so
                    // the rest are still copied.
                    try
                    {
                        if (info.Name.StartsWith(DateTime.Now.ToString("yyyyMMdd")))
                            info.CopyTo(Path.Combine(copySdkLogPath, info.Name));
                    }
                    catch
                    {

                    }
                }
                if (!Directory.Exists(logDirectoryPath))
                {
                    return BizResult.BuildFailure<bool>("日志文件夹不存在，请联系管理员", 0);
                }

                tostMsg?.Invoke("正在上传中");

                // Both copy folders go into a single archive, with entry names relative to each
                // folder.
                CompressDirectoryZip(new string[] { copyLogPath, copySdkLogPath }, zipFilePath);
                LogHelper.Info("日志文件压缩成功，路径为" + zipFilePath);

                var devModel = ComputerHelper.GetSystemProductName();
                var devId = ComputerHelper.BlueToothMac;
                var devManufactor = ComputerHelper.GetSystemManufacturer();
                var versionCode = Instance.GetAppVersion().Split('.')[3];
                var versionName = Instance.GetAppVersion();
                var appId = "YOUR_APP_ID";
                var customOS = ComputerHelper.GetPCSystem();
                LogHelper.Info("开始上传日志：" + zipFilePath);
                // Type 2 and the zip path are sent along with device details. After
                // ConfigureAwait(false), the rest of the method may run on a pool thread.
                var result = await WebApiHelper.Instance
                    .UploadLog(new Model.UploadLogRequest()
                    {
                        deviceId = devId,
                        customOS = customOS,
                        customOSVersion = ComputerHelper.GetPCNumber(),
                        type = 2,
                        file = zipFilePath,
                        description = "",
                        deviceManufactor = devManufactor,
                        deviceModel = devModel
                    }).ConfigureAwait(false);

                // The temporary zip and copy folders are removed once the upload call has
                // returned, before its result is checked.
                if (File.Exists(zipFilePath))
                {
                    File.Delete(zipFilePath);
                }

                if (Directory.Exists(copyLogPath))
                    Directory.Delete(copyLogPath, true);

                if (Directory.Exists(copySdkLogPath))
                    Directory.Delete(copySdkLogPath, true);

                // An empty url from the upload means failure, and no feedback is sent.
                if (string.IsNullOrWhiteSpace(result.url))
                {
                    return BizResult.BuildFailure<bool>("上传失败，请重试", 0);
                }
                LogHelper.Info("日志文件上传成功，日志文件路径为：" + result.url);
                LogHelper.Info("提交反馈：" + result.url);
                // The log url is appended to the user's text so the feedback entry points to the
                // uploaded archive.
                logContent = logContent + "日志：" + result.url;

                // Account fields use null-conditional access, so feedback can still be sent
                // without a signed-in account, but LoginService itself must already be set.
                var feedbackResult = await WebApiHelper.Instance
                    .Feedback(new FeedbackRequest()
                    {
                        content = logContent,
                        evritraAppId = Instance.LoginService.Account?.evritraAppId,
                        evritraUserId = Instance.LoginService.Account?.userId,
                        evritraUserName = Instance.LoginService.Account?.userName,
                        evritraUserToken = Instance.LoginService.Account?.evritraUserToken,
                        type = (int)feedback,
                        errCode = errorCode
                    }).ConfigureAwait(false);
                LogHelper.Info("提交反馈意见成功");

                return BizResult.BuildSuccess<bool>(true, 0);
            }
            catch (Exception exp)
            {
                // The exception message becomes the failure text, with code 0.
                return BizResult.BuildFailure<bool>(exp.Message, 0);
            }

        }

        object updateLogLock = new object();

        /// <summary>
        /// 压缩文件夹集合
        /// </summary>
        private static void CompressDirectoryZip(string[] foleders, string zipPath)
        {
            var di = new DirectoryInfo(zipPath);
            if (di.Parent != null)
            {
                di = di.Parent;
            }
            try
            {
                // Exceptions from the zip step propagate to the caller; in UpdateLog they end as a
                // failure result.
                ZipFolders.CompressFolders(foleders, zipPath);
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {

            }
        }

        /// <summary>
        /// 复制整个目录，包括其所有子目录（如果有）
        /// </summary>
        /// <param name="sourceDir">原始目录的路径</param>
        /// <param name="destinationDir">目标目录的路径</param>
        /// <param name="recursive">是否递归复制子目录及其文件</param>
        /// <exception cref="DirectoryNotFoundException"></exception>
        private static void CopyDirectory(string sourceDir, string destinationDir, bool recursive)
        {
            var dir = new DirectoryInfo(sourceDir);

            // A missing source throws before any destination folder is created.
            if (!dir.Exists) throw new DirectoryNotFoundException("Source directory not found: " + dir.FullName);

            // Subfolders are listed before the destination is created, so a destination inside the
            // source is not picked up as a subfolder to copy.
            DirectoryInfo[] dirs = dir.GetDirectories();

            Directory.CreateDirectory(destinationDir);

            foreach (FileInfo file in dir.GetFiles())
            {
                var targetFilePath = Path.Combine(destinationDir, file.Name);
                // CopyTo without overwrite throws if the target file exists, which is why callers
                // clear the destination first.
                file.CopyTo(targetFilePath);
            }

            if (recursive)
            {
                foreach (DirectoryInfo subDir in dirs)
                {
                    var newDestinationDir = Path.Combine(destinationDir, subDir.Name);
                    CopyDirectory(subDir.FullName, newDestinationDir, true);
                }
            }
        }

        /// <summary>
        /// 判断是否在同一局域网
        /// </summary>
        public bool IsSameNet(string androidIP, string pcIP)
        {
            try
            {
                // Blank addresses, the unspecified address and loopback on either side all count
                // as not the same network.
                if (string.IsNullOrEmpty(androidIP) || string.IsNullOrWhiteSpace(pcIP))
                {
                    return false;
                }
                else if (androidIP == "0.0.0.0" || pcIP == "0.0.0.0" || androidIP == "127.0.0.1" || pcIP == "127.0.0.1")
                {
                    return false;
                }

                string[] androidIps = androidIP.Split(".");
                // An Android address in 192.168.137.x is accepted without looking at the PC
                // address.
                if (androidIps[0] == "192" && androidIps[1] == "168" && androidIps[2] == "137")
                {
                    return true;
                }
                string[] pcIps = pcIP.Split(".");
                bool result = true;
                for (var i = 0; i < androidIps.Length - 1; i++)
                {
                    if (androidIps[i] != pcIps[i])
                    {
                        result = false;
                    }
                }
                return result;
            }
            catch (Exception exp)
            {
                LogHelper.Info("判断IP是否在同一网段失败，Message:" + exp.Message + ",Stacktrace:" + exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 是否启用共享协议
        /// </summary>
        public bool UseTransDataInterface(DeviceType deviceType, string versionCode)
        {
            // Quotes are stripped before parsing, so "\"150\"" parses to 150, and an Android peer
            // then qualifies because 150 >= 148. Non-numeric codes and device types other than
            // Android and iOS give false. A null versionCode throws, since nothing here catches
            // it.
            if (int.TryParse(versionCode.Replace("\"", "").Replace("\"", ""), out var transDataVersion))
            {
                if (deviceType == DeviceType.Android || deviceType == DeviceType.AndroidPad)
                {
                    return transDataVersion >= Instance.TransDataAndroidVersion;
                }
                else if (deviceType == DeviceType.IOS || deviceType == DeviceType.iPad)
                {
                    return transDataVersion >= Instance.TransDataiOSVersion;
                }
            }
            return false;
        }

        //是否处于春节活动暂停
        public bool IsSprintFestival()
        {
            try
            {
                // The window compares local time, includes its start and excludes its last second;
                // a parse failure gives false.
                var date1 = DateTime.Parse("2025-1-20");
                var date2 = DateTime.Parse("2025-2-4 23:59:59");
                if (DateTime.Now >= date1 && DateTime.Now < date2)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        //是否显示春节宣传
        public bool ShowSpringAD()
        {
            try
            {
                // Uses the same start as IsSprintFestival but a later end, so the promotion window
                // contains the pause window.
                var date1 = DateTime.Parse("2025-1-20");
                var date2 = DateTime.Parse("2025-2-14 23:59:59");
                if (DateTime.Now >= date1 && DateTime.Now < date2)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public static readonly string QRCodeUrl = "https://cdn.example/valvato/app.html";
        public static readonly string EULAUrl = "https://cdn.example/ValvaTo/res/user/EULA.pdf";
        public static readonly string PrivacyUrl = "https://cdn.example/ValvaTo/res/user/Privacy.pdf";
        public static readonly string GovUrl = "https://beian.miit.gov.cn/";


    }

    /// <summary>
    /// CompressFolders refuses to overwrite an existing archive, then opens one archive and adds
    /// each listed folder through CompressFolder; the archive is written out when both using blocks
    /// close.
    /// </summary>
    public class ZipFolders
    {
        /// <summary>
        /// 压缩多个文件夹到一个ZIP文件
        /// </summary>
        /// <param name="foldersPaths">包含所有要压缩的文件夹路径的数组</param>
        /// <param name="zipFilePath">生成的ZIP文件的完整路径</param>
        public static void CompressFolders(string[] foldersPaths, string zipFilePath)
        {
            // 检查ZIP文件是否已经存在于磁盘上
            if (File.Exists(zipFilePath))
            {
                // Callers must remove or avoid an existing path; UpdateLog uses a tick-stamped
                // name and deletes any match first.
                throw new IOException("The file already exists.");
            }
            // 创建一个新的ZIP文件
            using (FileStream zipStream = new FileStream(zipFilePath, FileMode.Create))
            using (ZipArchive zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Create))
            {
                // 遍历所有文件夹并将它们添加到ZIP文件中
                foreach (var folderPath in foldersPaths)
                {
                    // 压缩文件夹到新的ZIP文件
                    CompressFolder(folderPath, zipArchive);
                }
            }
        }

        /// <summary>
        /// Walks one folder and recurses into subfolders, adding each file under a name relative to
        /// the folder passed into that call.
        /// </summary>
        private static void CompressFolder(string folderPath, ZipArchive zipArchive)
        {
            var folder = new DirectoryInfo(folderPath);
            // 添加文件夹内的所有内容到ZIP档案中
            var fileSystemInfos = folder.GetFileSystemInfos();
            foreach (var info in fileSystemInfos)
            {
                // 判断是文件还是文件夹
                if (info is DirectoryInfo)
                {
                    // 递归地添加子文件夹
                    CompressFolder(info.FullName, zipArchive);
                }
                else
                {
                    // 获取相对路径
                    string relativePath = info.FullName.Substring(folderPath.Length + 1); // +1 for the trailing slash

                    // 将文件添加到ZIP档案
                    zipArchive.CreateEntryFromFile(info.FullName, relativePath);
                }
            }
        }
    }

}
