/*
 * Checks that a message sent by a SocketClient on port 40101 reaches the SocketServer's
 * EventReceiveInfo handler unchanged, with command 101 carrying a JSON array that holds a
 * non-ASCII path.
 */
using ValvaTo.Helper.Sockket;
using Xunit;

namespace ValvaTo.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task SecondStartHandsItsCommandLineToTheFirst()
        {
            var received = new TaskCompletionSource<SocketMsgInfo>();
            // The handler is attached before InitSocket, and TrySetResult ignores any later events
            // instead of throwing.
            SocketServer.EventReceiveInfo += (s, e) => received.TrySetResult(e);
            // A run just before may leave the port in TIME_WAIT for a minute.
            for (int i = 0; !SocketServer.InitSocket(); i++)
            {
                // Limits the retries to 90, about one and a half minutes of waiting.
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
}
