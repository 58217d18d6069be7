using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ValvaTo.Extras
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Copies the stream and reports the bytes copied so far after each block.
        /// </summary>
        public static async Task CopyToAsync(this Stream source, Stream destination, IProgress<long> progress, CancellationToken cancellationToken)
        {
            var buffer = new byte[81920];
            long total = 0;
            int read;
            while ((read = await source.ReadAsync(buffer, cancellationToken)) > 0)
            {
                await destination.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
                total += read;
                progress?.Report(total);
            }
        }
    }
}
