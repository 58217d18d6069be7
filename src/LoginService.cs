/*
 * Signs a user in and out through LsfNativeMethod calls that all use one realm value, reads the
 * user's name, nickname and avatar from it, and then reconciles the account with a web backend.
 * The constructor runs Init, which registers the login and logout callbacks before any other call.
 * Login passes a callback to the SDK and, on a zero result, continues into VerifyMember.
 * VerifyMember fetches a ticket on a worker task with a time limit. It registers the account when
 * no stored user id exists or the member lookup fails, saves the resulting id and token in user
 * settings, and publishes the account through the base class.
 */
namespace ValvaTo
{
    using ValvaTo.Enums;
    using ValvaTo.Model;
    using ValvaTo.Services;
    using ValvaTo.Services.Login;
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    public class LoginService : Services.Login.LoginServiceBase
    {
        #region 登录状态相关变量声明
        /// <summary>
        /// Read once from AppService when the type is first used, then passed as the realm argument
        /// to every realm-scoped SDK call here, so all of them act on the same app id.
        /// </summary>
        static readonly string REALM = AppService.Instance.EvritraAppId;
        /// <summary>
        /// 登录结果回调
        /// </summary>
        private LOGIN_CALLBACK login_Callback;

        /// <summary>
        /// 登出结果回调
        /// </summary>
        private LOGOUT_CALLBACK logout_Callback;

        /// <summary>
        /// 绑定结果回调
        /// </summary>
        private BIND_CALLBACK bind_Callback;
        /// <summary>
        /// 注册结果回调
        /// </summary>
        private REGISTER_CALLBACK register_Callback;
        #endregion

        #region 公共属性
        /// <summary>
        /// 当前是否有登录
        /// </summary>
        public override bool IsLogin => CheckLoginStatus().Item1 == 1;

        #endregion


        public LoginService() : base(LoginType.EVRITRA)
        {
            // Init runs during construction, so the callbacks are registered before Login or
            // Logout can be called on the instance.
            Init();
        }

        public void Init()
        {
            // Calling Init a second time would append another copy of each handler, and each
            // callback would then run twice.
            login_Callback += new LOGIN_CALLBACK(LoginCallback);
            logout_Callback += new LOGOUT_CALLBACK(LogoutCallback);
            LogHelper.Info("初始化联想 SDK");
            // Passes the realm and the callback fields to the SDK before any login or logout
            // request.
            LsfNativeMethod.Init(REALM,login_Callback,logout_Callback,bind_Callback);
            LogHelper.Info("初始化联想 SDK 失败");
        }

        #region CallBack
        /// <summary>
        /// 登录结果回调
        /// </summary>
        /// <param name="message"></param>
        /// <param name="errorCode"></param>
        private void LoginCallback(string message, int errorCode)
        {
            
        }

        /// <summary>
        /// 登出结果回调
        /// </summary>
        /// <param name="errorCode"></param>
        private void LogoutCallback(int errorCode)
        {
            // Forwards the SDK's logout error code to LogoutCallbackAction; nothing happens when
            // no handler is attached.
            LogoutCallbackAction?.Invoke(errorCode);
        }
        #endregion

        #region 登录

        /// <summary>
        /// 校验登录状态是否有效
        /// </summary>
        /// <returns></returns>
        public override (int, string) CheckLoginStatus()
        {
            var state = LsfNativeMethod.GetLoginStatus(REALM);
            // Status 1 maps to (1, "online"); any other value is passed through with "offline",
            // e.g. 0 gives (0, "offline").
            return state == 1 ? (1, "online") : (state, "offline");
        }

        public override async Task<AccountDto> Login(CancellationToken cancellationToken = default)
        {
            LogHelper.Info("---EvritraID---Login()---REALM:" + REALM);
            // A result of 0 means the request succeeded; the second argument is passed as
            // IntPtr.Zero.
            int result = LsfNativeMethod.Login(REALM, IntPtr.Zero, login_Callback);
            if (result != 0)
            {
                // On a nonzero result this reports through ActionA1003, logs the SDK's last error
                // text and returns null, so callers get no account.
                LudpService.Instance.ActionA1003();
                string error = LsfNativeMethod.GetLastError();
                LogHelper.Info("---EvritraID---Login()---Error:" + error);
                return null;
            }
            else
            {
                LogHelper.Info("---EvritraID---Login()---Success---result:" + result.ToString());
                LudpService.Instance.ActionA1002();
                // On success the result is whatever VerifyMember returns, which can be null after
                // a missing user id, a timeout or an exception.
                return await VerifyMember();
            }
        }

        /// <summary>
        /// 登出
        /// </summary>
        public override async Task Logout()
        {
            
            // The base Logout is awaited first, so it runs whatever result the SDK request later
            // gives.
            await base.Logout(); // 调用父类方法
            LogHelper.Info("---EvritraID---Logout()---REALM:" + REALM);
            // A nonzero result is only logged; no exception reaches the caller.
            int result = LsfNativeMethod.Logout(REALM, logout_Callback);
            if (result != 0)
            {
                string error = LsfNativeMethod.GetLastError();
                LogHelper.Info("---EvritraID---Logout()---Error:" + error);
                LogHelper.Error(string.Format("Logout Error:{0}", error));
            }
            else
            {
                LogHelper.Info("Logout Success");
            }
        }
        #endregion

        #region 获取账户信息

        /// <summary>
        /// 查询用户名称
        /// </summary>
        public override string GetUserName()
        {
            var userName = LsfNativeMethod.GetUserName(REALM);
            // A null name is logged together with the SDK error text but is still returned, so
            // callers must handle null.
            if (userName == null)
                LogHelper.Error(string.Format("GetUserName Error:{0}", LsfNativeMethod.GetLastError()));

            LogHelper.Info("---EvritraID---GetUserName:" + userName);

            return userName;
        }

        /// <summary>
        /// 获取用户头像路径
        /// </summary>
        public override string GetHeadPortrait()
        {

            var usercache = false;
            // An empty or null ticket returns null before the avatar lookup is attempted.
            var acountST = LsfNativeMethod.GetST(REALM, usercache);
            if (string.IsNullOrEmpty(acountST))
                return null;

            var headPortraitUrl = LsfNativeMethod.GetHeadPortrait1(REALM, acountST);
            // A null URL is logged and returned as null.
            if (headPortraitUrl == null)
            {
                var error = LsfNativeMethod.GetLastError();
                LogHelper.Error(string.Format("GetHeadPortrait Error:{0}", LsfNativeMethod.GetLastError()));
            }
            LogHelper.Info("---EvritraID---GetHeadPortrait:" + headPortraitUrl);
            return headPortraitUrl;
        }

        /// <summary>
        /// 获取用户昵称
        /// </summary>
        public override string GetNickName()
        {
            var usercache = false;
            var acountST = LsfNativeMethod.GetST(REALM, usercache);
            // When no ticket is available, the SDK's last error text is returned in place of a
            // nickname.
            if (acountST == null)
            {
                var error = LsfNativeMethod.GetLastError();
                LogHelper.Error(string.Format("GetST Error:{0}", LsfNativeMethod.GetLastError()));
                return error;
            }

            var nickName = LsfNativeMethod.GetNickName1(REALM, acountST);
            // A null nickname also returns the SDK error text rather than null.
            if (nickName == null)
            {
                string error;
                error = LsfNativeMethod.GetLastError();
                LogHelper.Error(string.Format("GetNickName1 Error:{0}", LsfNativeMethod.GetLastError()));
                return error;
            }
            // An empty nickname is replaced by a prompt asking the user to set one.
            if (nickName == "") return "请设置昵称";
             

            LogHelper.Info("---EvritraID---GetNiceName:" + nickName);
            return nickName;

        }

        /// <summary>
        /// 打开个人中心
        /// </summary>
        public override void OpenUserCenter()
        {
            int result = LsfNativeMethod.OpenUserCenter();
        }
        #endregion

        #region 获取账户 & 会员信息
        public override async Task<AccountDto> VerifyMember()
        {
            try
            {
                string userId = LsfNativeMethod.GetUserId(REALM);
                // An empty or null user id returns null before any ticket or backend request.
                if (string.IsNullOrEmpty(userId))
                    return null;
                var usercache = false;
                // 获取accountST
                TaskCompletionSource accountCS = new TaskCompletionSource();
                var acountST = "";
                // GetST runs on a thread-pool task that sets the completion source when it
                // finishes; acountST is written there and read only after the await below.
                _ = Task.Run(() =>
                {
                    acountST = LsfNativeMethod.GetST(REALM, usercache);
                    LogHelper.Info("联想用户获取用户信息成功");
                    accountCS.TrySetResult();
                });
                LogHelper.Info("联想用户获取用户信息");
                // The ticket fetch races a 20000 ms delay. If the delay wins, the method returns
                // null and the background fetch is left running.
                var finalTask = await Task.WhenAny(accountCS.Task, Task.Delay(20000));
                if (finalTask == accountCS.Task)
                {
                }
                else {
                    LogHelper.Info("联想用户获取用户信息10秒超时");
                    return  null;
                }

                // The settings snapshot supplies the stored backend UserId and UserToken, which
                // are sent along with the SDK identity.
                var se = SettingsService.Instance.GetUserSettings();
                var sendAccount = new AccountDto
                {
                    evritraUserId = userId,
                    evritraUserToken = acountST,
                    evritraAppId = REALM
                };
                // GetNickName and GetHeadPortrait each call GetST again on this thread. The alias
                // can end up holding error text or the placeholder prompt.
                sendAccount.userName = GetUserName();
                sendAccount.alias = GetNickName();
                sendAccount.avatar = GetHeadPortrait();
                sendAccount.userToken = se.UserToken;
                sendAccount.userId = se.UserId;

                AccountDto account;

                try
                {
                    // With no stored user id, the method registers first, then saves the returned
                    // id and token. Settings are reloaded before saving so the write starts from
                    // the values currently stored.
                    if (string.IsNullOrWhiteSpace(sendAccount.userId))
                    {
                        //首次校验立刻注册，防止无注册获取不到会员
                        account = await WebApiHelper.Instance.Register(sendAccount);
                        se = SettingsService.Instance.GetUserSettings();
                        se.UserId = account.userId;
                        se.UserToken = account.userToken;
                        SettingsService.Instance.SaveSettings(se);
                        sendAccount.userToken = account.userToken;
                        sendAccount.userId = account.userId;
                    }
                    // Looks up membership using ids that are now populated. On success the
                    // returned data is kept but the token sent is reused.
                    var accountResult = await WebApiHelper.Instance.MemberInfo(sendAccount);
                    if (accountResult.Success)
                    {
                        account = accountResult.Data;
                        account.userToken = sendAccount.userToken; // 防止某些情况下未从服务端返回userToken，自动沿用。
                    }
                    else
                    {
                        //如果未找到账户则用UToken注册
                        account = await WebApiHelper.Instance.Register(sendAccount);
                        se = SettingsService.Instance.GetUserSettings();
                        se.UserId = account.userId;
                        se.UserToken = account.userToken;
                        SettingsService.Instance.SaveSettings(se);
                        sendAccount.userToken = account.userToken;
                        sendAccount.userId = account.userId;
                    }

                    // A parsable expiration value is reduced to its date part in yyyy-MM-dd form;
                    // an unparsable value is kept as received.
                    DateTime dt = DateTime.Today;
                    if (account != null && account.memberExpirationDate != null)
                    {
                        if (DateTime.TryParse(account.memberExpirationDate, out dt))
                        {
                            account.memberExpirationDate = dt.ToString("yyyy-MM-dd");
                        }
                    }
                }
                catch (HttpRequestException)
                {
                    // A network failure makes the request object itself the account, so the user
                    // continues with the SDK identity and stored ids. Other exceptions go to the
                    // outer catch.
                    account = sendAccount;
                }
                
                // Subscribers receive sendAccount, not the backend result.
                UserVerifyComplete?.Invoke(sendAccount);
                
                // Attaches the ticket to the account, publishes it as Account and copies the
                // member flag into settings before they are saved.
                if (account != null)
                {
                    account.evritraUserToken = acountST;
                    Account = account;
                    se.IsMember = account.isMember;
                }

                // Raised with an empty message and -1 whether or not an account was obtained.
                LoginCallbackAction?.Invoke("", -1);
                SettingsService.Instance.SaveSettings(se);

                // Not awaited, so this method continues without waiting for the base task.
                base.VerifyMember(); // 调用父类方法

                LogHelper.Debug($"VerifyMember：{account}");
                LogHelper.Info("---EvritraID---VerifyMember:" + account?.ToString());
                return account;
            }
            catch (Exception e)
            {
                // Any other exception is logged at debug level only, and the method falls through
                // to return null.
                LogHelper.Debug(string.Format("VerifyMember ERROR：{0}", e.ToString()));
                
            }
            return null;
        }



        #endregion
    }
}
