/*
 * Runs a QR-code login. Login asks the web API for a QR code and keeps the response so
 * GetQrCodeContent can expose the code content. It then starts a background loop that polls the
 * code's state once a second until success, expiry, cancellation or the end of the server-given
 * validity. Each state is pushed to the qrCodeVerify callback, and the first NotLogin, success,
 * failure or expiry state completes the task that Login awaits. On success the polled data becomes
 * Account, and VerifyMember merges it with stored user settings, asks the web API for membership,
 * saves the result and raises the login callbacks.
 */
namespace ValvaTo.Services;

using System.Threading;
using Newtonsoft.Json;
using ValvaTo.Helper;
using ValvaTo.Model;
using ValvaTo.Model.Account;
using ValvaTo.Services.Login;

public class GALRORALoginService : LoginServiceBase
{
    /// <summary>
    /// The polling loop completes this with the first state that ends the wait in Login;
    /// TrySetResult keeps later states from throwing once it is set.
    /// </summary>
    TaskCompletionSource<QRCodeVerifyState> loginCompleteCTS;

    private Action<string> qrCode;
    /// <summary>
    /// Receives every polled state, including LogingIn, which never completes the wait.
    /// </summary>
    private Action<QRCodeVerifyState> qrCodeVerify;
    /// <summary>
    /// Response of the last successful QR-code request; it is null until then, and GetQrCodeContent
    /// maps that null to an empty string.
    /// </summary>
    private LoginResDto loginResDto;
    private bool startLogin = false;

    public GALRORALoginService() : base(Enums.LoginType.GALRORA)
    {
    }

    /// <summary>
    /// Returns null on every path; a successful login shows up later as Account, set by the polling
    /// loop, and through the callbacks raised in VerifyMember.
    /// </summary>
    public override async Task<AccountDto> Login(CancellationToken cancellationToken = default)
    {
        var reqData = new LoginReqDto();
        reqData.deviceMac = ComputerHelper.GetMacAddress();
        reqData.deviceName = ComputerHelper.GetComputerName();
        reqData.deviceType = 1;
        var result = await WebApiHelper.Instance.LoginByQRCode(reqData);
        if (result.Success == false)
        {
            return null;
        }

        loginResDto = result.Data;
        loginCompleteCTS = new TaskCompletionSource<QRCodeVerifyState>();
        // The loop captures this local so it completes its own source even if a later Login call
        // replaces the field.
        var loginComplete = loginCompleteCTS;

        // Started without awaiting, so polling can keep running after Login has returned.
        _ = Task.Run(async () =>
        {
            var verifyReqDto = new QRCodeVerifyReqDto();
            verifyReqDto.qrcodeId = result.Data.qrCodeId;
            // validity is taken as seconds, so 120 gives a two-minute window after which the loop
            // stops at its next check.
            var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(result.Data.validity));
            while (true)
            {
                AppService.Instance.TraceWriteline($"获取二维码线程:{Thread.CurrentThread.ManagedThreadId}");
                try
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        AppService.Instance.TraceWriteline("取消登录");
                        LogHelper.Info("取消登录");
                        break;
                    }

                    if (timeoutCts.IsCancellationRequested)
                    {
                        AppService.Instance.TraceWriteline("获取二维码状态超时");
                        LogHelper.Info("获取二维码状态超时");
                        break;
                    }

                    var qrCodeResult = await WebApiHelper.Instance.QRCodeVerify(verifyReqDto);
                    if (qrCodeResult.Success == false)
                    {
                    }

                    // NotLogin and LoginFailure release Login but keep polling, so a later success
                    // can still set Account.
                    if (qrCodeResult.Data.state == QRCodeVerifyState.NotLogin)
                    {
                        qrCodeVerify?.Invoke(qrCodeResult.Data.state);
                        loginComplete.TrySetResult(qrCodeResult.Data.state);
                    }
                    else if (qrCodeResult.Data.state == QRCodeVerifyState.LogingIn)
                    {
                        qrCodeVerify?.Invoke(qrCodeResult.Data.state);
                    }
                    else if (qrCodeResult.Data.state == QRCodeVerifyState.LoginSuccess)
                    {
                        qrCodeVerify?.Invoke(qrCodeResult.Data.state);
                        loginComplete.TrySetResult(qrCodeResult.Data.state);

                        // A JSON round trip copies the same-named fields of the state data into a
                        // new AccountDto.
                        Account = JsonHelper.JsonDeserializeObject<AccountDto>(
                            JsonHelper.JsonSerializerObject(qrCodeResult.Data));
                        await VerifyMember();
                        break;
                    }
                    else if (qrCodeResult.Data.state == QRCodeVerifyState.LoginFailure)
                    {
                        qrCodeVerify?.Invoke(qrCodeResult.Data.state);
                        loginComplete.TrySetResult(qrCodeResult.Data.state);
                    }
                    else if (qrCodeResult.Data.state == QRCodeVerifyState.QRCodeExpired)
                    {
                        qrCodeVerify?.Invoke(qrCodeResult.Data.state);
                        loginComplete.TrySetResult(qrCodeResult.Data.state);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // Any error, such as missing Data, is logged, and the loop retries after the
                    // one-second delay rather than ending.
                    LogHelper.Error(
                        $"查询用户登录二维码状态发生错误,Message:{ex.Message},Stacktrace:{ex.StackTrace}");
                }

                await Task.Delay(1000);
            }
            // A cancel or time-out before any state also ends the wait below.
            loginComplete.TrySetResult(QRCodeVerifyState.QRCodeExpired);
        });



        // Returns once the first terminal or NotLogin state arrives, while polling may go on, or
        // once polling ends by cancellation or timeout.
        await loginComplete.Task;
        return null;
    }

    public override async Task Logout()
    {
        await base.Logout();

        LogoutCallbackAction?.Invoke(0);
    }

    public override string GetUserName()
    {
        return "";
    }

    public override string GetHeadPortrait()
    {
        return base.GetHeadPortrait();
    }


    public override string GetNickName()
    {
        return base.GetNickName();
    }

    /// <summary>
    /// Prefers the user id, token and name already in settings and falls back to Account from a
    /// fresh QR login; it returns null when neither exists. The callbacks and the settings save run
    /// even when the member request fails, and in that case the returned account is null.
    /// </summary>
    public override async Task<AccountDto> VerifyMember()
    {
        try
        {
            var se = SettingsService.Instance.GetUserSettings();

            var sendAccount = new AccountDto()
            {
                userName = GetUserName(),
                alias = GetNickName(),
                userToken = se.UserToken,
                userId = se.UserId
            };
            AccountDto account = null;

            if (String.IsNullOrWhiteSpace(sendAccount.userId) && Account == null)
            {
                return null;
            }

            if (!String.IsNullOrWhiteSpace(se.UserId))
            {
                sendAccount.userToken = se.UserToken;
                sendAccount.userId = se.UserId;
                sendAccount.userName = se.UserName;
            }
            else if (Account != null)
            {
                sendAccount.userId = Account.userId;
                sendAccount.userToken = Account.userToken;
                sendAccount.userName = Account.userName;
                SettingsService.Instance.SaveSettings(se);
            }

            var accountResult = await WebApiHelper.Instance.MemberInfo(sendAccount);
            if (accountResult.Success)
            {
                account = accountResult.Data;
                // The member response is given back the token that was sent, so that token ends up
                // in both the returned account and settings.
                account.userToken = sendAccount.userToken;

                se.UserId = account.userId;
                se.UserToken = account.userToken;
                se.IsMember = account.isMember;
                se.UserName = account.userName;
                // A restored session with no Account in memory adopts the fetched account;
                // otherwise only the membership fields are merged into the existing Account.
                if (Account == null)
                {
                    Account = account;
                }

                Account.isMember = account.isMember;
                Account.members = account.members;
            }

            UserVerifyComplete?.Invoke(sendAccount);
            LoginCallbackAction?.Invoke("", 0);
            SettingsService.Instance.SaveSettings(se);
            base.VerifyMember();
            return account;
        }
        catch (Exception exp)
        {
            LogHelper.Error(
                $"GALRORALoginService VerifyMember Error,Message:{exp.Message},Stacktrace:{exp.StackTrace}");
            return null;
        }
    }

    public override void OpenUserCenter()
    {
    }

    /// <summary>
    /// Online needs both a stored user id and an Account in memory, so after a restart a saved id
    /// alone reports offline until VerifyMember runs.
    /// </summary>
    public override (int, string) CheckLoginStatus()
    {
        var se = SettingsService.Instance.GetUserSettings();
        if (String.IsNullOrWhiteSpace(se.UserId))
        {
            return (0, "offline");
        }

        if (Account == null)
        {
            return (0, "offline");
        }

        return (1, "online");
    }

    public override string GetQrCodeContent()
    {
        if (loginResDto == null) return "";
        return loginResDto.qrcodeContent;
    }
}
