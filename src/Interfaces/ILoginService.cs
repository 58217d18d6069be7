using System;
using System.Threading;
using System.Threading.Tasks;
using ValvaTo.Enums;
using ValvaTo.Model;

namespace ValvaTo.Interfaces;

/// <summary>
/// Sign-in state and account access shared across the UI.
/// </summary>
public interface ILoginService
{
    /// <summary>
    /// 是否已经登录
    /// </summary>
    bool IsLogin { get; }

    /// <summary>
    /// Holds the last account fetched; callers check IsLogin before relying on it.
    /// </summary>
    AccountDto Account { get; }
    /// <summary>
    /// 登录类型
    /// </summary>
    LoginType LoginType { get; }
    /// <summary>
    /// 绑定到用户验证状态发生变化事件
    /// </summary>
    /// <param name="userVerifyComplete"></param>
    void AddUserVerifyCompleteHandler(Action<AccountDto> userVerifyComplete);
    /// <summary>
    /// Handlers receive the result string and an error code. Remove a handler with the matching
    /// Remove method so it does not keep its owner alive.
    /// </summary>
    void AddLoginCallbackAction(Action<string, int> loginCallbackAction);
    /// <summary>
    /// The code follows LOGOUT_CALLBACK: 1 means success, 2 means do not retry yet.
    /// </summary>
    void AddLogoutCallbackAction(Action<int> logoutCallbackAction);
    /// <summary>
    /// Pass the same delegate instance that was added, or nothing is removed.
    /// </summary>
    void RemoveUserVerifyCompleteHandler(Action<AccountDto> userVerifyComplete);
    void RemoveLoginCallbackAction(Action<string, int> loginCallbackAction);
    void RemoveLogoutCallbackAction(Action<int> logoutCallbackAction);
    /// <summary>
    /// 登录
    /// </summary>
    /// <returns></returns>
    Task<AccountDto> Login(CancellationToken cancellationToken = default);

    /// <summary>
    /// 登出
    /// </summary>
    /// <returns></returns>
    Task Logout();

    /// <summary>
    /// Name and portrait getters return data from the current account.
    /// </summary>
    string GetUserName();

    string GetHeadPortrait();

    string GetNickName();

    void OpenUserCenter();

    /// <summary>
    /// 检查当前验证状态
    /// </summary>
    /// <returns></returns>
    Task<AccountDto> VerifyMember();

    /// <summary>
    /// 返回当前用户状态，如果是 判断是否首次验证 ，那么需要自动做验证并且返回验证状态
    /// </summary>
    /// <returns></returns>
    (int, string) CheckLoginStatus();

    /// <summary>
    /// 获取二维码登录dto
    /// </summary>
    /// <returns></returns>
    string GetQrCodeContent();
}
