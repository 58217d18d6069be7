using System;
using System.Threading.Tasks;

namespace ValvaTo.Helper.Utils
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Waits for the task; throws TimeoutException when it has not ended within the time.
        /// </summary>
        public static Task TimeoutAfter(this Task task, TimeSpan timeout)
        {
            return task.WaitAsync(timeout);
        }
    }
}
