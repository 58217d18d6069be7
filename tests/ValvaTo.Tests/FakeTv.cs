using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace ValvaTo.Tests
{
    /// <summary>
    /// A TV on a loopback port that speaks the cast control frames, [type][u32 BE length][body]:
    /// it sends a heartbeat every 200 ms (the PC counts one only a second after its connect and
    /// waits two), keeps every frame the PC sends, and answers each one through Reply.
    /// </summary>
    public sealed class FakeTv : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private NetworkStream stream;

        public BlockingCollection<(byte type, JsonNode body)> Received { get; } = new BlockingCollection<(byte, JsonNode)>();

        /// <summary>
        /// The answer to a frame of the PC: its type and JSON, or null for none.
        /// </summary>
        public Func<byte, JsonNode, (byte type, string json)?> Reply { get; set; } = (t, b) => null;

        public TaskCompletionSource Closed { get; } = new TaskCompletionSource();

        public ushort Port => (ushort)((IPEndPoint)listener.LocalEndpoint).Port;

        public FakeTv()
        {
            listener.Start();
            _ = Task.Run(Serve);
        }

        private async Task Serve()
        {
            var client = await listener.AcceptTcpClientAsync();
            stream = client.GetStream();
            _ = Task.Run(async () =>
            {
                while (!stop.IsCancellationRequested)
                {
                    await Task.Delay(200);
                    Send(0, "\"0\"");
                }
            });
            var header = new byte[5];
            while (await ReadExact(header))
            {
                int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(header, 1));
                var body = new byte[length];
                await ReadExact(body);
                if (header[0] == 0)
                {
                    continue;
                }
                var json = JsonNode.Parse(Encoding.UTF8.GetString(body));
                Received.Add((header[0], json));
                var answer = Reply(header[0], json);
                if (answer != null)
                {
                    Send(answer.Value.type, answer.Value.json);
                }
            }
            Closed.TrySetResult();
        }

        private async Task<bool> ReadExact(byte[] buffer)
        {
            for (int read = 0; read < buffer.Length;)
            {
                int n;
                try
                {
                    n = await stream.ReadAsync(buffer.AsMemory(read));
                }
                catch (IOException)
                {
                    return false;
                }
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        public void Send(byte type, string json)
        {
            var body = Encoding.UTF8.GetBytes(json);
            var frame = new byte[5 + body.Length];
            frame[0] = type;
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length)).CopyTo(frame, 1);
            body.CopyTo(frame, 5);
            lock (listener)
            {
                try
                {
                    stream.Write(frame);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The next frame the PC sent, other than heartbeats.
        /// </summary>
        public (byte type, JsonNode body) Next()
        {
            Assert.True(Received.TryTake(out var frame, TimeSpan.FromSeconds(10)), "the PC sent nothing");
            return frame;
        }

        public void Dispose()
        {
            stop.Cancel();
            listener.Stop();
            stream?.Dispose();
        }
    }
}
