/*
 * Runs the client's web-facing services against TestServer. Each test seeds the server through
 * TestServer.State or TestServer.Call, then drives OrderService, VersionUpdateService, AppService,
 * ServiceHttp or CastService. It checks both the values returned and what the server recorded. The
 * Settings collection keeps these tests from running in parallel with others in that collection,
 * since they share SettingsService state. SignedIn and Order chain together to give a signed-in
 * user who holds a created but unpaid order.
 */
using System.IO.Compression;
using ValvaTo.Enums;
using ValvaTo.Model;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    [Collection("Settings")]
    public class WebTests
    {
        public WebTests()
        {
            // The value is discarded, so this read runs only for what the getter does, ahead of
            // the settings reset.
            _ = TestServer.Url;
            SettingsService.Instance.ClearUserInfo();
            AppService.Instance.CheckAccount();
        }

        /// <summary>
        /// Keeps only the most recent report, so a test can compare the final value with the
        /// installer's length.
        /// </summary>
        private class Steps : IProgress<long>
        {
            public long Last;

            public void Report(long value) => Last = value;
        }

        /// <summary>
        /// Creates the user on the server and stores its id locally. VerifyMember then runs on a
        /// fresh service before the service is returned.
        /// </summary>
        private static async Task<GALRORALoginService> SignedIn(string userName)
        {
            string userId = TestServer.State.CreateUser(userName);
            AccountTests.StoreUser(userId);
            var service = new GALRORALoginService();
            await service.VerifyMember();
            return service;
        }

        /// <summary>
        /// Requires exactly the two plan categories. It builds an order from the first plan's first
        /// product and copies the server's orderNo and validity back, so later payment and cancel
        /// calls refer to the server's order.
        /// </summary>
        private static async Task<OrderDto> Order(GALRORALoginService service)
        {
            var plans = await OrderService.Instance.GetMemberProduct(service.Account);
            Assert.True(plans.Success);
            // Sorting makes the check independent of the order the server returns the plans in.
            Assert.Equal(new[] { "product_pc", "product_tv" }, plans.Data.Select(p => p.productCategory).OrderBy(c => c));
            var order = new OrderDto { memberId = plans.Data[0].products[0].memberId, userId = service.Account.userId, payment = 6, payChannel = PayChannel.galrora };
            var created = await OrderService.Instance.CreateOrder(order);
            Assert.True(created.Success);
            order.orderNo = created.Data.orderNo;
            order.validity = created.Data.validity;
            return order;
        }

        [Fact]
        public async Task APaidOrderMakesTheUserAMember()
        {
            var service = await SignedIn("dave");
            var order = await Order(service);

            // Started without awaiting. Still being incomplete after 1.5 seconds shows that it
            // does not finish while the order is unpaid.
            var payment = OrderService.Instance.PaymentInProgress(order, null, CancellationToken.None);
            await Task.Delay(1500);
            Assert.False(payment.IsCompleted);
            Assert.True((bool)await TestServer.Call("payOrder", new { order.orderNo }));

            var result = await payment.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(PayState.Finished, result.state);
            // Membership is checked on the server through VerifyMember and also in the locally
            // stored user settings.
            Assert.Equal(1, (await service.VerifyMember()).isMember);
            Assert.Equal(1, SettingsService.Instance.GetUserSettings().IsMember);
        }

        [Fact]
        public async Task TheMembershipPageListsBothKindsOfPlans()
        {
            string userId = TestServer.State.CreateUser("fay");
            AccountTests.StoreUser(userId);
            AppService.Instance.CheckAccount();
            // Waits until the login service holds the new user before the page is built.
            await TestServer.Until(() => AppService.Instance.LoginService.Account?.userId == userId);
            var page = new ViewModel.Settings.MemberViewModel();

            // Even though the argument is "TV", PCCheck stays true and the 365-day PC plan becomes
            // the selection, with PC plans listed longest first (365, 90, 30).
            page.Setup("TV");

            await TestServer.Until(() => page.SelectedMemberType != null);
            Assert.Equal(new[] { 365, 90, 30 }, page.PCMemberTypes.Select(p => p.validity));
            Assert.Equal(3, page.TVMemberTypes.Count);
            Assert.True(page.PCCheck);
            Assert.Same(page.PCMemberTypes[0], page.SelectedMemberType);
        }

        [Fact]
        public async Task AnOrderNeverPaidEndsCancelledAndNoMember()
        {
            var service = await SignedIn("erin");
            var order = await Order(service);
            var payment = OrderService.Instance.PaymentInProgress(order, null, CancellationToken.None);

            // Cancelling while the payment task waits makes it end as Canceled. After that,
            // payOrder is refused and the user is not a member.
            await OrderService.Instance.CancelOrder(order);

            var result = await payment.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(PayState.Canceled, result.state);
            Assert.False((bool)await TestServer.Call("payOrder", new { order.orderNo }));
            Assert.Equal(0, (await service.VerifyMember()).isMember);
        }

        [Fact]
        public async Task ANewerVersionIsDownloadedWhole()
        {
            // 300,000 bytes cycling through 0 to 255. The same version code must report None, and
            // the code plus one must report Update.
            var installer = Enumerable.Range(0, 300_000).Select(i => (byte)i).ToArray();
            await TestServer.Call("setRelease", new { versionCode = AppService.Instance.GetVersionCode(), versionName = "same", fileName = "ValvaToSetup.exe", installer });
            Assert.Equal(UpdateCheckState.None, (await VersionUpdateService.Instance.CheckUpdate()).UpdateCheckState);

            await TestServer.Call("setRelease", new { versionCode = AppService.Instance.GetVersionCode() + 1, versionName = "newer", fileName = "ValvaToSetup.exe", installer });
            var check = await VersionUpdateService.Instance.CheckUpdate();
            Assert.Equal(UpdateCheckState.Update, check.UpdateCheckState);

            var steps = new Steps();
            var (state, path) = await VersionUpdateService.Instance.DownloadToFile(check.UpdateInfo.downloadUrl, check.UpdateInfo.appName, steps, CancellationToken.None);
            Assert.Equal(DownloadTaskState.Finished, state);
            Assert.Equal(installer, File.ReadAllBytes(path));
            // The last progress value equals the total length, so reports carry the cumulative
            // byte count.
            Assert.Equal(installer.Length, steps.Last);

            // A query string on the URL must not end up in the saved file's name.
            var (_, queried) = await VersionUpdateService.Instance.DownloadToFile(check.UpdateInfo.downloadUrl + "?channel=2", check.UpdateInfo.appName, new Steps(), CancellationToken.None);
            Assert.EndsWith("ValvaToSetup.exe", queried);
        }

        [Fact]
        public async Task LogsAreUploadedAndTheFeedbackNamesThem()
        {
            LogHelper.Info("a line for the upload");
            // The logged line and the created folder give the upload real content. The zip must
            // hold at least one .log entry.
            Directory.CreateDirectory(Path.Combine(ServiceSystem.AppFolder, "logs", "xpsdk"));

            var result = await AppService.Instance.UpdateLog(null, "连接失败");

            Assert.True(result.Success, result.Message);
            var (name, bytes) = TestServer.State.Uploads.Last();
            Assert.EndsWith(".zip", name);
            using (var zip = new ZipArchive(new MemoryStream(bytes)))
            {
                Assert.Contains(zip.Entries, e => e.Name.EndsWith(".log"));
            }
            // The newest feedback must start with the text passed to UpdateLog plus its fixed
            // suffix, and end with the URL-escaped name of the uploaded zip.
            string content = (string)(await TestServer.Call("feedbacks", new { })).AsArray().Last()["content"];
            Assert.StartsWith("连接失败日志：", content);
            Assert.EndsWith(Uri.EscapeDataString(name), content);
        }

        [Fact]
        public async Task OnlyTheAdInItsTimeWindowIsShown()
        {
            var image = new byte[] { 1, 2, 3 };
            // Both ads are type 2. Only the first one's window covers the present, so it is the
            // single ad expected back.
            await TestServer.Call("addAd", new { type = 2, start = DateTime.Now.AddHours(-1), end = DateTime.Now.AddHours(1), image = "now.png", bytes = image, jumpUrl = "https://example.com/now" });
            await TestServer.Call("addAd", new { type = 2, start = DateTime.Now.AddHours(1), end = DateTime.Now.AddHours(2), image = "later.png", bytes = image, jumpUrl = "https://example.com/later" });

            var ads = await ServiceHttp.GetADFromGALRORA();

            var ad = Assert.Single(ads);
            Assert.Equal("now.png", ServiceHttp.GetHttpFileName(ad.ADUrl));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            var done = new TaskCompletionSource<bool>();
            // The callback's second argument reports success. The saved file must match the seeded
            // bytes exactly.
            ServiceHttp.DownloadADImage(ad.ADUrl, path, (type, ok) => done.TrySetResult(ok));
            Assert.True(await done.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.Equal(image, File.ReadAllBytes(path));
        }

        [Fact]
        public async Task AProjectionCodeGivesTheDevicesAddress()
        {
            await TestServer.Call("addProjectionDevice", new { code = "246810", deviceType = 1, ip = "192.168.5.20", port = 7100, mac = "AABBCCDDEEFF", name = "客厅电视" });
            var cast = new CastService();

            var device = await cast.GetProjectionDevice("246810");

            Assert.Equal("192.168.5.20", device.ip);
            // The port comes back as the string "7100" even though it was seeded as a number. An
            // unknown code yields null.
            Assert.Equal("7100", device.port);
            Assert.Null(await cast.GetProjectionDevice("000000"));
        }
    }
}
