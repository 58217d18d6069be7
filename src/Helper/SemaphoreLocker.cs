using System;
using System.Threading;
using System.Threading.Tasks;

namespace ValvaTo.Helper
{
    /// <summary>
    /// An async lock: one holder at a time, released when the returned object is disposed.
    /// </summary>
    public class SemaphoreLocker
    {
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public async Task<IDisposable> LoackAsync()
        {
            await semaphore.WaitAsync();
            return new Releaser(semaphore);
        }

        private sealed class Releaser : IDisposable
        {
            private SemaphoreSlim semaphore;

            public Releaser(SemaphoreSlim semaphore)
            {
                this.semaphore = semaphore;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref semaphore, null)?.Release();
            }
        }
    }
}
