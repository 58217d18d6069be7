/*
 * Tests the account flows against TestServer: QR sign-in, checking a stored user at start,
 * sign-out, and a member lookup the server refuses. Every test starts from cleared user settings.
 * StoreUser fakes a signed-in user by writing an id, token, login type and version into the shared
 * SettingsService before the code under test reads them. Server-side actions are driven or checked
 * through TestServer.Call, and TestServer.Until waits for a condition that the services reach in
 * the background.
 */
using ValvaTo.Enums;
using ValvaTo.Model;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel; these tests share the
    /// SettingsService singleton and its stored user, so they must stay in the "Settings"
    /// collection.
    /// </summary>
    [Collection("Settings")]
    public class AccountTests
    {
        /// <summary>
        /// Reads TestServer.Url and discards it, so its getter runs before any service call, then
        /// clears the stored user so no test sees one left by another.
        /// </summary>
        public AccountTests()
        {
            _ = TestServer.Url;
            SettingsService.Instance.ClearUserInfo();
        }

        internal static void StoreUser(string userId)
        {
            var settings = SettingsService.Instance.GetUserSettings();
            settings.UserId = userId;
            settings.UserToken = "token";
            settings.LoginType = LoginType.GALRORA;
            settings.Version = 1;
            SettingsService.Instance.SaveSettings(settings);
        }

        [Fact]
        public async Task QrSignInStoresTheUserWhoScanned()
        {
            var service = new GALRORALoginService();
            // Before anyone scans, Login is expected to finish within 10 seconds with null rather
            // than an account.
            Assert.Null(await service.Login().WaitAsync(TimeSpan.FromSeconds(10)));
            // The QR code id is the second '='-separated piece of the QR content.
            string qrcodeId = service.GetQrCodeContent().Split('=')[1];
            Assert.False(service.IsLogin);

            // Has the server act as a phone scanning that code as "alice"; it answers with the new
            // user's id.
            string userId = (string)await TestServer.Call("scanQrCode", new { qrcodeId, userName = "alice" });

            // The sign-in completes in the background, so the test waits until the settings hold
            // that id.
            await TestServer.Until(() => SettingsService.Instance.GetUserSettings().UserId == userId);
            var settings = SettingsService.Instance.GetUserSettings();
            // A fresh user has a token and is not a member (IsMember 0), both in the settings and
            // on the service's account.
            Assert.False(string.IsNullOrEmpty(settings.UserToken));
            Assert.Equal(0, settings.IsMember);
            Assert.True(service.IsLogin);
            Assert.Equal(userId, service.Account.userId);
            Assert.Equal(0, service.Account.isMember);
        }

        [Fact]
        public async Task StartVerifiesTheStoredUser()
        {
            string userId = TestServer.State.CreateUser("bob");
            StoreUser(userId);

            // CheckAccount is expected to verify the stored id with the server and set up a login
            // service for it; the test waits until that service's account carries the id, then
            // checks the name the server holds for it.
            AppService.Instance.CheckAccount();

            await TestServer.Until(() => AppService.Instance.LoginService?.Account?.userId == userId);
            Assert.Equal(LoginType.GALRORA, AppService.Instance.LoginService.LoginType);
            Assert.Equal("bob", AppService.Instance.LoginService.Account.userName);
            Assert.True(AppService.Instance.LoginService.IsLogin);
        }

        [Fact]
        public async Task SignOutTellsTheServerAndForgetsTheUser()
        {
            string userId = TestServer.State.CreateUser("carol");
            StoreUser(userId);
            var service = new GALRORALoginService();
            // Verifying the stored user is what makes IsLogin true before the logout.
            await service.VerifyMember();
            Assert.True(service.IsLogin);
            var signedOut = new TaskCompletionSource<int>();
            // The logout callback is expected to receive code 0.
            service.AddLogoutCallbackAction(code => signedOut.TrySetResult(code));

            await service.Logout();

            Assert.True((bool)await TestServer.Call("isSignedOut", new { userId }));
            Assert.Null(SettingsService.Instance.GetUserSettings().UserId);
            Assert.Null(service.Account);
            Assert.False(service.IsLogin);
            Assert.Equal(0, await signedOut.Task);
        }

        [Fact]
        public async Task AnAnswerOtherThan200IsAFailedResult()
        {
            // An unknown user id makes the server answer 401; the helper turns that into a result
            // with Success false that keeps the code.
            var result = await WebApiHelper.Instance.MemberInfo(new AccountDto { userId = "nobody" });

            Assert.False(result.Success);
            Assert.Equal(401, result.Code);
            StoreUser("nobody");
            // With that unknown user stored, VerifyMember gives null instead of an account.
            Assert.Null(await new GALRORALoginService().VerifyMember());
        }
    }
}
