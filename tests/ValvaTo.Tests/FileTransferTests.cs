/*
 * Checks that TransferInit starts the transfer only once, by counting log messages that begin with
 * "init", and that a file sent with no peer ends the task in InError.
 */
using ValvaTo.Model;
using Xunit;

namespace ValvaTo.Tests
{
    public class FileTransferTests
    {
        [Fact]
        public async Task TheTransferStartsOnceAndASendWithNoPeerFails()
        {
            int inits = 0;
            Action<int, string> log = (code, message) => { if (message.StartsWith("init")) inits++; };
            // The handler is removed in finally, so it stops counting before later code uses the
            // shared FileTransferHelper.
            FileTransferHelper.Instance.eventFTLog += log;
            var transfer = FileTransferViewModel.Instance;
            try
            {
                Assert.True(transfer.TransferInit("PC", 7735, 7736));
                // A second call with the same name and ports must return true without logging init
                // again, so inits stays 1.
                Assert.True(transfer.TransferInit("PC", 7735, 7736));
                Assert.Equal(1, inits);
            }
            finally
            {
                FileTransferHelper.Instance.eventFTLog -= log;
            }

            // The task is set to Waiting first, so reaching InError shows that this send failed.
            transfer.TaskModel.CurrentState = TaskState.Waiting;
            var file = Path.GetTempFileName();
            transfer.SendFile(0, file, new XTDevice { ip = "127.0.0.1", commport = "7735", dataport = "7736", customizedName = "手机" }, "", true);
            // Polls every 100 ms for at most 50 rounds, about five seconds, and stops early once
            // InError is reached.
            for (int i = 0; i < 50 && transfer.TaskModel.CurrentState != TaskState.InError; i++)
            {
                await Task.Delay(100);
            }
            File.Delete(file);

            Assert.Equal(TaskState.InError, transfer.TaskModel.CurrentState);
            Assert.True(transfer.TaskModel.IsFailed);
        }
    }
}
