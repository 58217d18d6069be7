using System.Threading;
using System.Threading.Tasks;

namespace ValvaTo.Helper.Utils
{
    /// <summary>
    /// Lets one side pause a loop that the other side runs: the loop waits at
    /// PauseIfRequestedAsync while paused.
    /// </summary>
    public class PauseTokenSource
    {
        private TaskCompletionSource<bool> paused;

        public PauseToken Token => new PauseToken(this);

        public Task PauseAsync()
        {
            Interlocked.CompareExchange(ref paused, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously), null);
            return Task.CompletedTask;
        }

        public Task ResumeAsync()
        {
            Interlocked.Exchange(ref paused, null)?.TrySetResult(true);
            return Task.CompletedTask;
        }

        internal Task WaitWhilePausedAsync()
        {
            return paused?.Task ?? Task.CompletedTask;
        }
    }

    public readonly struct PauseToken
    {
        private readonly PauseTokenSource source;

        public PauseToken(PauseTokenSource source)
        {
            this.source = source;
        }

        public Task PauseIfRequestedAsync()
        {
            return source?.WaitWhilePausedAsync() ?? Task.CompletedTask;
        }
    }
}
