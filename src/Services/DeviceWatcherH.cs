using System.Threading.Tasks;

namespace ValvaTo.Services
{
    /// <summary>
    /// The Wi-Fi Direct device watcher that runs while the main window is open.
    /// </summary>
    public static class DeviceWatcherH
    {
        private static readonly DeviceWatcherService watcher = new DeviceWatcherService();

        /// <summary>
        /// Starts the watcher; the task ends when its first round of devices is in.
        /// </summary>
        public static Task Start()
        {
            var completed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            watcher.OnEnumerationCompleted = () => completed.TrySetResult();
            watcher.StartWatcher();
            return completed.Task;
        }
    }
}
