using ValvaTo.Helper.Sockket;
using ValvaTo.Model;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task SecondStartHandsItsCommandLineToTheFirst()
        {
            var received = new TaskCompletionSource<SocketMsgInfo>();
            SocketServer.EventReceiveInfo += (s, e) => received.TrySetResult(e);
            // A run just before may leave the port in TIME_WAIT for a minute.
            for (int i = 0; !SocketServer.InitSocket(); i++)
            {
                Assert.True(i < 90);
                await Task.Delay(1000);
            }

            var client = new SocketClient();
            client.Connecting("127.0.0.1", 40101);
            Assert.True(client.IsConnect);
            client.SendMsg(101, "[\"C:\\\\文件.txt\"]");

            var msg = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(101, msg.Cmd);
            Assert.Equal("[\"C:\\\\文件.txt\"]", msg.Msg);
        }
    }

    [Collection("Settings")]
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreKeptAndTheUserIsCleared()
        {
            var settings = SettingsService.Instance.GetUserSettings();
            settings.UserId = "u1";
            settings.UserToken = "t1";
            settings.IsMember = 1;
            settings.FilesTransferPath = "/tmp/recv";
            SettingsService.Instance.SaveSettings(settings);

            var read = new SettingsService().GetUserSettings();
            Assert.Equal("u1", read.UserId);
            Assert.Equal("/tmp/recv", read.FilesTransferPath);

            SettingsService.Instance.ClearUserInfo();
            read = new SettingsService().GetUserSettings();
            Assert.Null(read.UserId);
            Assert.Null(read.UserToken);
            Assert.Equal(0, read.IsMember);
            Assert.Equal("/tmp/recv", read.FilesTransferPath);
        }
    }
}
