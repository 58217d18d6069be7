/*
 * Shared base for login services: keeps the login type and current account, lets callers add and
 * remove verification, login and logout callbacks, and supplies defaults for subclasses to
 * override. The defaults report no login, return null from Login and VerifyMember, and give empty
 * QR content. Logout calls the web API with the current account, then clears saved user info and
 * the account.
 */
using ValvaTo.Enums;
using ValvaTo.Interfaces;
using ValvaTo.Model;
using System;
using System.Threading.Tasks;
using static ValvaTo.WebApiHelper;

namespace ValvaTo.Services.Login
{
    public abstract class LoginServiceBase : ILoginService
    {

        /// <summary>
        /// Combined and split by the Add and Remove methods below; this class never invokes them.
        /// </summary>
        public Action<AccountDto> UserVerifyComplete;
        public Action<string, int> LoginCallbackAction;
        public Action<int> LogoutCallbackAction;

        public LoginType LoginType { get; private set; }
        public AccountDto Account { get; protected set; }
        public virtual bool IsLogin
        {
            get
            {
                // Reads only the first tuple item, where 1 means logged in; the base
                // CheckLoginStatus returns 0, so this is false until overridden.
                return CheckLoginStatus().Item1 == 1;
            }
        }

        protected LoginServiceBase(LoginType loginType)
        {
            this.LoginType = loginType;
        }

        public virtual (int, string) CheckLoginStatus()
        {
            return (0, "");
        }

        public virtual string GetHeadPortrait()
        {
            return Account?.avatar;
        }

        public virtual string GetNickName()
        {
            return Account?.alias;
        }

        public virtual string GetUserName()
        {
            return Account?.userName;
        }

        public virtual Task<AccountDto> Login(System.Threading.CancellationToken cancellationToken = default)
        {
            // Returns null rather than a task, so awaiting the base version directly throws
            // NullReferenceException.
            return null;
        }

        public async virtual Task Logout()
        {
            // Runs before local state is cleared, so if this call throws, settings and Account
            // stay as they were.
            await WebApiHelper.Instance.Logout(Account);

            SettingsService.Instance.ClearUserInfo();
            Account = null;
        }

        public virtual void OpenUserCenter()
        {
        }

        public virtual Task<AccountDto> VerifyMember()
        {
            // Saves the current version code and this service's login type to user settings; the
            // base does no verification and returns null.
            var userSettings = SettingsService.Instance.GetUserSettings();
            userSettings.Version = AppService.Instance.GetVersionCode();
            userSettings.LoginType = LoginType;
            SettingsService.Instance.SaveSettings(userSettings);

            return null;
        }

        public void AddUserVerifyCompleteHandler(Action<AccountDto> userVerifyComplete)
        {
            this.UserVerifyComplete += userVerifyComplete;
        }

        public void AddLoginCallbackAction(Action<string, int> loginCallbackAction)
        {
            this.LoginCallbackAction += loginCallbackAction;
        }

        public void AddLogoutCallbackAction(Action<int> logoutCallbackAction)
        {
            this.LogoutCallbackAction += logoutCallbackAction;
        }

        public void RemoveUserVerifyCompleteHandler(Action<AccountDto> userVerifyComplete)
        {
            this.UserVerifyComplete -= userVerifyComplete;
        }

        public void RemoveLoginCallbackAction(Action<string, int> loginCallbackAction)
        {
            this.LoginCallbackAction -= loginCallbackAction;
        }

        public void RemoveLogoutCallbackAction(Action<int> logoutCallbackAction)
        {
            this.LogoutCallbackAction -= logoutCallbackAction;
        }

        public virtual string GetQrCodeContent()
        {
            return "";
        }

    }
}
