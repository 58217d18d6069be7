/*
 * Backs the settings page, showing login state, nickname, avatar, membership rows and expiry
 * dates, a version string and the file-transfer folder. It offers commands for login and logout,
 * user center, VIP page, help, update check, feedback, folder choice and going back. Account state
 * is read from AppService.Instance.LoginService. The constructor registers verify, login and
 * logout callbacks with that service, and Receive registers them again whenever a
 * LoginServiceUpdateEvent arrives through WeakReferenceMessenger. Setup loads settings from
 * SettingsService and creates every command, so it must run before the page binds them; the
 * constructor calls it.
 */
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;
using ValvaTo.View;
using ValvaTo.View.Dialog;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace ValvaTo.ViewModel.Settings
{
    public class SettingsPageViewModel : ViewModelBase,
          CommunityToolkit.Mvvm.Messaging.IRecipient<LoginServiceUpdateEvent>
    {
        /// <summary>
        /// Lazily created on the first read of Instance. Building it registers login callbacks and
        /// a messenger recipient, so that first read has side effects.
        /// </summary>
        private static SettingsPageViewModel instance;
        public static SettingsPageViewModel Instance
        {
            get
            {
                if (instance == null)
                    instance = new SettingsPageViewModel();
                return instance;
            }
        }

        /// <summary>
        /// Holds the QR login window opened by Login, so UserVerifyCompleteAction can close it once
        /// verification completes.
        /// </summary>
        private WindowDialogUserLogin userLogin;
        public AccountDto _accountDto;
        private string m_UserName;
        private string m_HeadPortrait1Path;
        private bool m_IsMember;
        private SettingsModel _settings;
        private Visibility m_ShowMember;
        private Visibility m_ShowPCMember;
        private Visibility m_ShowTVMember;
        private Visibility m_ShowNotMember;
        private string m_MemberPCExpireDate;
        private string m_MemberTVExpireDate;
        private string m_MemberExpireDate;

        /// <summary>
        /// The setter stores only the account, then raises change notices for the derived or
        /// related properties so that bindings re-read them.
        /// </summary>
        public AccountDto AccountDto
        {
            get
            {
                return _accountDto;
            }
            set
            {
                _accountDto = value;
                RaisePropertyChanged("AccountDto");
                RaisePropertyChanged("UserName");
                RaisePropertyChanged("IsMember");
                RaisePropertyChanged("IsLogin");
                RaisePropertyChanged("HeadPortrait1Path");
            }
        }
        public string UserName
        {
            get
            {
                return m_UserName;
            }
            set
            {
                m_UserName = value;
                RaisePropertyChanged("UserName");
            }
        }
        public string HeadPortrait1Path
        {
            get
            {
                return m_HeadPortrait1Path;
            }
            set
            {
                m_HeadPortrait1Path = value;
                RaisePropertyChanged("HeadPortrait1Path");
            }
        }
        public bool IsMember
        {
            get
            {
                // Derived from the account rather than from m_IsMember: true only when an account
                // exists and its isMember equals 1, and false when there is no account.
                return _accountDto?.isMember == 1;
            }
            set
            {
                m_IsMember = value;
                RaisePropertyChanged("IsMember");
            }
        }
        public string VersionStr
        {
            get
            {
                // RC builds show only the app version. Other builds show both versions in the form
                // "win:A--sdk:B".
                if (AppConfigHelper.IsRC)
                {
                   return AppService.Instance.GetAppVersion();
                }
                else
                {
                    return string.Format("win:{0}--sdk:{1}", AppService.Instance.GetAppVersion(), AppService.Instance.GetSDKVersion());
                }
            }
        }
        /// <summary>
        /// Not cached: every read asks LoginService afresh, so it follows token validity as that
        /// service reports it.
        /// </summary>
        public bool IsLogin
        {
            get
            {
                // 判断token是否有效
                return AppService.Instance.LoginService.IsLogin;
            }
        }
        public SettingsModel Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
                RaisePropertyChanged("Settings");
            }
        }
        private string fileSavePath;

        public string FileSavePath
        {
            get { return fileSavePath; }
            set { fileSavePath = value; RaisePropertyChanged(); }
        }

        public bool IsEvritra
        {
            get
            {
                return ServiceSystem.BrandName == "EVRITRA";
            }
        }

        /// <summary>
        /// Bindings must use the name exactly as spelled here, because the notice raised in the
        /// setter carries this same spelling.
        /// </summary>
        public Visibility ShowMemeber
        {
            get
            {
                return m_ShowMember;
            }
            set
            {
                m_ShowMember = value;
                RaisePropertyChanged("ShowMemeber");
            }
        }
        public Visibility ShowPCMember
        {
            get
            {
                return m_ShowPCMember;
            }
            set
            {
                m_ShowPCMember = value;
                RaisePropertyChanged("ShowPCMember");
            }
        }
        public Visibility ShowTVMember
        {
            get
            {
                return m_ShowTVMember;
            }
            set
            {
                m_ShowTVMember = value;
                RaisePropertyChanged("ShowTVMember");
            }
        }

        public Visibility ShowNotMember
        {
            get
            {
                return m_ShowNotMember;
            }
            set
            {
                m_ShowNotMember = value;
                RaisePropertyChanged("ShowNotMember");
            }
        }
        public string MemberPCExpireDate
        {
            get
            {
                return m_MemberPCExpireDate;
            }
            set
            {
                m_MemberPCExpireDate = value;
                RaisePropertyChanged("MemberPCExpireDate");
            }
        }

        public string MemberTVExpireDate
        {
            get
            {
                return m_MemberTVExpireDate;
            }
            set
            {
                m_MemberTVExpireDate = value;
                RaisePropertyChanged("MemberTVExpireDate");
            }
        }
        /// <summary>
        /// Filled only by the constructor, from the account's memberExpirationDate. LoginCallback
        /// updates the PC and TV dates, not this one.
        /// </summary>
        public string MemberExpireData
        {
            get
            {
                return m_MemberExpireDate;
            }
            set
            {
                m_MemberExpireDate = value;
                RaisePropertyChanged("MemberExpireData");
            }
        }

        public ICommand OnLoginOrLogoutCommand
        {
            get;
            private set;
        }

        public ICommand OnOpenUserCenterCommand
        {
            get;
            private set;
        }
        public ICommand OnVipPageCommand
        {
            get;
            private set;
        }

        public ICommand OnHelpCenterCommand
        {
            get;
            private set;
        }

        public ICommand OnUpdateCommand
        {
            get;
            private set;
        }

        public ICommand OnAboutCommand
        {
            get;
            private set;
        }

        public ICommand OnSetFilePathCommand
        {
            get;
            private set;
        }

        public ICommand OnBackCommand
        {
            get;
            private set;
        }

        public ICommand OnOpenAdviceCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Replaced on every Login call and cancelled when the QR window closes, so a login that is
        /// still pending sees its token cancelled.
        /// </summary>
        CancellationTokenSource closeLoginCts = new CancellationTokenSource();
        /// <summary>
        /// Shown as UserName whenever there is no account.
        /// </summary>
        private const string NOT_LOGIN = "未登录";

        public SettingsPageViewModel()
        {
            // The PC and TV membership rows start hidden, and only LoginCallback shows or fills
            // them.
            ShowPCMember = Visibility.Hidden;
            ShowTVMember = Visibility.Hidden;
            AccountDto = AppService.Instance.LoginService.Account;
            // An empty alias becomes a prompt to set a nickname. A null alias is not equal to
            // string.Empty, so it passes through unchanged.
            UserName = AppService.Instance.LoginService.Account == null ?
                NOT_LOGIN : (AppService.Instance.LoginService.Account.alias == string.Empty ? "请设置昵称" : AppService.Instance.LoginService.Account.alias);
            AppService.Instance.LoginService.AddUserVerifyCompleteHandler(UserVerifyCompleteAction);
            AppService.Instance.LoginService.AddLoginCallbackAction(LoginCallback);
            AppService.Instance.LoginService.AddLogoutCallbackAction(LogoutCallback);
            // Only a logged-in member gets the member row. A logged-out user or a non-member gets
            // the not-member row instead.
            if (IsLogin)
            {
                if (IsMember)
                {
                    ShowMemeber = Visibility.Visible;
                    ShowNotMember = Visibility.Hidden;
                    if (AppService.Instance.LoginService.Account != null)
                    {
                        MemberExpireData = AppService.Instance.LoginService.Account.memberExpirationDate;
                    }
                }
                else
                {
                    ShowMemeber = Visibility.Hidden;
                    ShowNotMember = Visibility.Visible;
                }
            }
            else
            {
                ShowMemeber = Visibility.Hidden;
                ShowNotMember = Visibility.Visible;
            }

            // Setup runs after the visibility state is set. Registering with the messenger lets
            // Receive re-attach the callbacks later.
            Setup();
            WeakReferenceMessenger.Default.Register<LoginServiceUpdateEvent>(this);
        }

        /// <summary>
        /// Closes the QR login window if Login opened one. Avatar and nickname are reloaded only
        /// when no avatar is shown yet or the shown one differs from account.avatar, so account
        /// must be non-null.
        /// </summary>
        private void UserVerifyCompleteAction(AccountDto account)
        {
            if (userLogin != null)
            {
                userLogin.CloseSafe();
            }

            if (string.IsNullOrWhiteSpace(HeadPortrait1Path) || HeadPortrait1Path != account.avatar)
            {

                HeadPortrait1Path = AppService.Instance.LoginService.GetHeadPortrait();
                UserName = AppService.Instance.LoginService.GetNickName();
            }
        }
        /// <summary>
        /// msg and errorCode are not read. The whole display is rebuilt from LoginService.Account
        /// whatever the outcome.
        /// </summary>
        private void LoginCallback(string msg, int errorCode)
        {
            AccountDto = AppService.Instance.LoginService.Account;
            HeadPortrait1Path = AppService.Instance.LoginService.GetHeadPortrait();
            UserName = AppService.Instance.LoginService.Account == null ?
                NOT_LOGIN : (AppService.Instance.LoginService.Account.alias == string.Empty ? "请设置昵称" : AppService.Instance.LoginService.Account.alias);
            IsMember = AppService.Instance.LoginService.Account?.isMember == 1;
            if (IsMember)
            {
                ShowMemeber = Visibility.Visible;
                ShowNotMember = Visibility.Hidden;
                // PC and TV rows each take the first member entry whose productCategory matches.
                // For example, members holding only a product_tv entry leave the PC row hidden and
                // show the TV row with that entry's date. For non-members neither row is touched.
                if (AccountDto.members.Count > 0)
                {
                    var _memberPC = AccountDto.members.Where(p => p.productCategory == "product_pc").FirstOrDefault();
                    if (_memberPC != null)
                    {
                        ShowPCMember = Visibility.Visible;
                        MemberPCExpireDate = _memberPC.memberExpirationDate;
                    }
                    else
                    {
                        ShowPCMember = Visibility.Hidden;
                    }
                    var _memberTV = AccountDto.members.Where(p => p.productCategory == "product_tv").FirstOrDefault();
                    if (_memberTV != null)
                    {
                        ShowTVMember = Visibility.Visible;
                        MemberTVExpireDate = _memberTV.memberExpirationDate;
                    }
                    else
                    {
                        ShowTVMember = Visibility.Hidden;
                    }
                }
            }
            else
            {
                ShowMemeber = Visibility.Hidden;
                ShowNotMember = Visibility.Visible;
            }
        }
        /// <summary>
        /// Resets the display to the logged-out state, though it leaves the PC and TV rows as they
        /// were. Its three handlers are then removed and added back, so they remain subscribed for
        /// the next login.
        /// </summary>
        private void LogoutCallback(int errorCode)
        {
            AccountDto = null;
            HeadPortrait1Path = string.Empty;
            UserName = NOT_LOGIN;
            ShowMemeber = Visibility.Hidden;
            ShowNotMember = Visibility.Visible;
            AppService.Instance.LoginService.RemoveUserVerifyCompleteHandler(UserVerifyCompleteAction);
            AppService.Instance.LoginService.RemoveLoginCallbackAction(LoginCallback);
            AppService.Instance.LoginService.RemoveLogoutCallbackAction(LogoutCallback);
            AppService.Instance.LoginService.AddUserVerifyCompleteHandler(UserVerifyCompleteAction);
            AppService.Instance.LoginService.AddLoginCallbackAction(LoginCallback);
            AppService.Instance.LoginService.AddLogoutCallbackAction(LogoutCallback);
        }


        /// <summary>
        /// Public, and it replaces the Settings object and every command each time it is called.
        /// </summary>
        public void Setup()
        {
            Settings = SettingsService.Instance.GetUserSettings();
            FileSavePath = Settings.FilesTransferPath;
            InitCommands();
        }

        private void InitCommands()
        {
            OnLoginOrLogoutCommand = new Command(OnLoginOrLogout);
            OnOpenUserCenterCommand = new Command(OnOpenUserCenter);
            OnVipPageCommand = new Command(OnVipPage);
            OnHelpCenterCommand = new Command(OnHelpCenter);
            OnUpdateCommand = new Command(OnUpdate);
            OnAboutCommand = new Command(OnAbout);
            OnSetFilePathCommand = new Command(OnSetFilePath);
            OnBackCommand = new Command(OnBack);
            OnOpenAdviceCommand = new Command(OnOpenAdvice);
        }

        private void OnHelpCenter(object obj)
        {
            WeakReferenceMessenger.Default.Send(new OpenHelpCenterEvent());
        }

        /// <summary>
        /// 打开意见反馈页面
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenAdvice(object obj)
        {
            //拼接链接
            var devModel = ComputerHelper.GetSystemProductName();
            var devId = ComputerHelper.BlueToothMac;
            var devManufactor = ComputerHelper.GetSystemManufacturer();
            // The version code is the fourth dot-separated part of the app version, so "a.b.c.d"
            // gives "d".
            var versionCode = AppService.Instance.GetAppVersion().Split('.')[3];
            var versionName = AppService.Instance.GetAppVersion();
            var appId = "com.galrora.valvato";
            // The values are inserted into the query string as they are, without URL encoding.
            var arg = $"devModel={devModel}&devId={devId}&devManufactor={devManufactor}&versionCode={versionCode}&versionName={versionName}&appId={appId}";
            // The URL is started with UseShellExecute, which hands it to the system's default
            // handler.
            var url = "https://feedback.example/valvato/feedback.html?" + arg;
            //打开浏览器
            Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
        }

        /// <summary>
        /// When nobody is logged in, this starts the login flow instead of opening the user center.
        /// </summary>
        private void OnOpenUserCenter(object sender)
        {
            if (!IsLogin)
            {
                OnLoginOrLogout(null);
                return;
            }
            AppService.Instance.LoginService.OpenUserCenter();
        }
        /// <summary>
        /// Without an account it only starts a login and refreshes AccountDto, then returns, so the
        /// VIP page needs a second invocation. With an account it sets the entry source and sends a
        /// MemberEventHandle whose MemberType is the command parameter's text.
        /// </summary>
        public async void OnVipPage(object sender)
        {
            if (_accountDto == null)
            {
                LudpService.Instance.ActionS1001();
                LudpService.Instance.ActionA1000("setup", "N");
                await Login();
                AccountDto = AppService.Instance.LoginService.Account;
                return;
            }


            LudpService.Instance.ActionHY1000();
            MemberViewModel.Instance.LudpHYFrom = "inlet";
            WeakReferenceMessenger.Default.Send(new MemberEventHandle() { MemberType = sender?.ToString() });
        }
        /// <summary>
        /// None shows the message dialog with its last argument true, while the two error states
        /// pass false. Any other state counts as an available update and hands the result to
        /// ShowUpdateInfo.
        /// </summary>
        public async void OnUpdate(object sender)
        {
            LudpService.Instance.ActionS1008();
            bool? dialogResult = false;
            //检查更新是否完成，根据结果来判断下一步操作
            var updateResult = await VersionUpdateService.Instance.CheckUpdate();
            //返回结果如果是 为更新或异常， 判断条件执行
            switch (updateResult.UpdateCheckState)
            {
                // 1.无更新
                case UpdateCheckState.None:
                    new MessageBoxDialog(updateResult.Msg, false, true).ShowDialog();
                    break;
                // 2.网络错误
                case UpdateCheckState.NetworkError:
                    new MessageBoxDialog(updateResult.Msg, false, false).ShowDialog();
                    break;
                // 3.服务端返回数据错误
                case UpdateCheckState.ServiceError:
                    new MessageBoxDialog(updateResult.Msg, false, false).ShowDialog();
                    break;
                default:
                    //需要更新
                    LudpService.Instance.ActionUP1001("1");
                    VersionUpdateService.Instance.ShowUpdateInfo(updateResult);
                    break;
            }
        }
        private void OnAbout(object obj)
        {
        }

        /// <summary>
        /// Logged out: runs Login. Logged in: asks for confirmation, then logs out and clears the
        /// stored user id and token before saving. Both of those paths end by refreshing AccountDto
        /// and raising the main view's avatar notice.
        /// </summary>
        private async void OnLoginOrLogout(object sender)
        {
            if (!IsLogin)
            {
                await Login();
            }
            else
            {
                LudpService.Instance.ActionS1003();
                WindowDialogYesOrNo windowDialog = new WindowDialogYesOrNo("", "是否退出登录？", "是", "否");
                (windowDialog.DataContext as WindowDialogYesOrNoViewModel).ContentAlign = TextAlignment.Center;
                (windowDialog.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) =>
                {
                    windowDialog.Close();
                };
                var dialogresult = windowDialog.ShowShadeDialog();
                LudpService.Instance.ActionS1002();
                // Declining returns early, which also skips the refresh at the end of the method.
                if (!windowDialog.RequestCloseResult)
                {
                    LudpService.Instance.ActionS1004("N");
                    return;
                }

                LudpService.Instance.ActionS1004("Y");
                LogHelper.Info($"---EvritraID---Logout()");

                //退出登录
                await AppService.Instance.LoginService.Logout();

                //退出登录后 清除本地曾登录过账号ID 和 token

                Settings.UserId = "";
                Settings.UserToken = "";
                SettingsService.Instance.SaveSettings(Settings);
            }
            AccountDto = AppService.Instance.LoginService.Account;
            MainViewModel.Instance.RaisePropertyChanged("HeadPortrait1Path");
        }
        /// <summary>
        /// The previous token source is disposed and a new one made, so each login waits on a fresh
        /// token. With LoginType EVRITRA nothing more happens after the service call. Other types
        /// need QR content: if it is empty a toast is shown and no window opens; otherwise a
        /// non-modal QR window opens and its closing cancels the token.
        /// </summary>
        private async Task Login()
        {
            LogHelper.Info($"---EvritraID---Login()");
            LudpService.Instance.ActionS1001();
            LudpService.Instance.ActionA1000("setup", "N");
            if (closeLoginCts != null)
            {
                closeLoginCts?.Dispose();
            }
            closeLoginCts = new CancellationTokenSource();

            await AppService.Instance.LoginService.Login(closeLoginCts.Token);
            // 调联想登录
            if (AppService.Instance.LoginService.LoginType == Enums.LoginType.EVRITRA)
            {
                // 联想用户登录不需要
            }
            else
            {
                // 异方登录才有二维码
                if (string.IsNullOrWhiteSpace(AppService.Instance.LoginService.GetQrCodeContent()))
                {
                    MainViewModel.Instance.SetTostMsg("获取登录二维码失败", false);
                    return;
                }
                userLogin = new WindowDialogUserLogin(AppService.Instance.LoginService.GetQrCodeContent());
                userLogin.Closed += UserLogin_Closed;
                userLogin.Show();
            }
        }

        /// <summary>
        /// Any close of the QR window cancels the current login token.
        /// </summary>
        private void UserLogin_Closed(object? sender, EventArgs e)
        {
            closeLoginCts?.Cancel();
        }

        /// <summary>
        /// The folder dialog opens at the current transfer path. Any result other than OK leaves
        /// everything unchanged. On OK, the bound property and the settings object both take the
        /// selected folder, and the settings are saved.
        /// </summary>
        private void OnSetFilePath(object obj)
        {
            LudpService.Instance.ActionS1005();
            System.Windows.Forms.FolderBrowserDialog fileDialog = new System.Windows.Forms.FolderBrowserDialog();
            //读取文件路径配置，默认为 Documents 目录，
            fileDialog.InitialDirectory = this._settings?.FilesTransferPath;
            var result = fileDialog.ShowDialog();
            if (result != System.Windows.Forms.DialogResult.OK) return;

            FileSavePath = fileDialog.SelectedPath;
            this._settings.FilesTransferPath = fileDialog.SelectedPath;
            SettingsService.Instance.SaveSettings(_settings);
        }

        private void OnBack(object obj)
        {
            // Returning to the previous view is left to whichever recipient handles
            // CloseSubViewEventHandle.
            WeakReferenceMessenger.Default.Send(new CloseSubViewEventHandle());
        }


        /// <summary>
        /// Attaches the verify, login and logout handlers to LoginService again each time this
        /// event arrives.
        /// </summary>
        public void Receive(LoginServiceUpdateEvent message)
        {
            AppService.Instance.LoginService.AddUserVerifyCompleteHandler(UserVerifyCompleteAction);
            AppService.Instance.LoginService.AddLoginCallbackAction(LoginCallback);
            AppService.Instance.LoginService.AddLogoutCallbackAction(LogoutCallback);
        }
    }
}
