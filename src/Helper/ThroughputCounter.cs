using System.Threading;

namespace ValvaTo.Helper
{
    /// <summary>
    /// Adds up byte counts from any thread; a sample takes the sum and starts again from zero.
    /// </summary>
    public class ThroughputCounter
    {
        private long total;

        public void Add(int count)
        {
            Interlocked.Add(ref total, count);
        }

        public long SampleAndReset()
        {
            return Interlocked.Exchange(ref total, 0);
        }
    }
}
