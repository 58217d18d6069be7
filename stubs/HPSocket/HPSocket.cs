// Stand-in for the HPSocket.Net library, which is not served here: the members ValvaTo's
// CastService uses, as a working TCP client over System.Net.Sockets.
using System.Net.Sockets;

namespace HPSocket
{
    /// <summary>
    /// What an event handler tells the socket: go on, go on without this data, or close.
    /// </summary>
    public enum HandleResult
    {
        Ok = 0,
        Ignore = 1,
        Error = 2,
    }

    /// <summary>
    /// The operation during which a connection closed.
    /// </summary>
    public enum SocketOperation
    {
        Connect = 2,
        Send = 3,
        Receive = 4,
        Close = 5,
    }

    public interface IClient
    {
        string Address { get; set; }

        ushort Port { get; set; }

        bool IsConnected { get; }
    }
}

namespace HPSocket.Tcp
{
    public delegate HandleResult PrepareConnectEventHandler(IClient sender, IntPtr socket);

    public delegate HandleResult ConnectEventHandler(IClient sender);

    public delegate HandleResult ReceiveEventHandler(IClient sender, byte[] data);

    public delegate HandleResult CloseEventHandler(IClient sender, SocketOperation socketOperation, int errorCode);

    public interface ITcpClient : IClient, IDisposable
    {
        int SocketBufferSize { get; set; }

        bool NoDelay { get; set; }

        bool Async { get; set; }

        /// <summary>
        /// Milliseconds a connect may take.
        /// </summary>
        int ConnectionTimeout { get; set; }

        event PrepareConnectEventHandler OnPrepareConnect;

        event ConnectEventHandler OnConnect;

        event ReceiveEventHandler OnReceive;

        event CloseEventHandler OnClose;

        bool Connect();

        bool Send(byte[] data, int length);

        bool Stop();
    }

    /// <summary>
    /// Connects to Address:Port; each chunk read is handed to OnReceive as it arrives, and OnClose
    /// fires once per connection: on a failed connect, an error, the peer's close or Stop. With
    /// Async, Connect returns at once and OnConnect or OnClose tells the outcome.
    /// </summary>
    public class TcpClient : ITcpClient
    {
        private readonly object sync = new object();
        private Socket socket;
        private int closed = 1;

        public string Address { get; set; }

        public ushort Port { get; set; }

        public int SocketBufferSize { get; set; } = 4096;

        public bool NoDelay { get; set; }

        public bool Async { get; set; } = true;

        public int ConnectionTimeout { get; set; } = 5000;

        public bool IsConnected => Volatile.Read(ref closed) == 0 && socket?.Connected == true;

        public event PrepareConnectEventHandler OnPrepareConnect;

        public event ConnectEventHandler OnConnect;

        public event ReceiveEventHandler OnReceive;

        public event CloseEventHandler OnClose;

        public bool Connect()
        {
            Socket s;
            lock (sync)
            {
                if (Volatile.Read(ref closed) == 0)
                {
                    return false;
                }
                s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { NoDelay = NoDelay };
                socket = s;
                closed = 0;
            }
            if (OnPrepareConnect?.Invoke(this, s.Handle) == HandleResult.Error)
            {
                Close(s, SocketOperation.Connect, 0);
                return false;
            }
            var run = Task.Run(() => Run(s));
            return Async || run.GetAwaiter().GetResult();
        }

        private async Task<bool> Run(Socket s)
        {
            try
            {
                using (var timeout = new CancellationTokenSource(ConnectionTimeout))
                {
                    await s.ConnectAsync(Address, Port, timeout.Token);
                }
            }
            catch (Exception ex)
            {
                Close(s, SocketOperation.Connect, ErrorCodeOf(ex));
                return false;
            }
            if (OnConnect?.Invoke(this) == HandleResult.Error)
            {
                Close(s, SocketOperation.Connect, 0);
                return false;
            }
            _ = Task.Run(() => Receive(s));
            return true;
        }

        private async Task Receive(Socket s)
        {
            var buffer = new byte[SocketBufferSize];
            try
            {
                while (true)
                {
                    int read = await s.ReceiveAsync(buffer, SocketFlags.None);
                    if (read == 0)
                    {
                        Close(s, SocketOperation.Close, 0);
                        return;
                    }
                    if (OnReceive?.Invoke(this, buffer.AsSpan(0, read).ToArray()) == HandleResult.Error)
                    {
                        Close(s, SocketOperation.Receive, 0);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Close(s, SocketOperation.Receive, ErrorCodeOf(ex));
            }
        }

        public bool Send(byte[] data, int length)
        {
            var s = socket;
            if (!IsConnected)
            {
                return false;
            }
            try
            {
                lock (s)
                {
                    // This stub sends on the calling thread and blocks until the socket takes the
                    // bytes, unlike HP-Socket, which queues the data and sends it on its own
                    // worker threads.
                    s.Send(data, 0, length, SocketFlags.None);
                }
                return true;
            }
            catch (Exception ex)
            {
                Close(s, SocketOperation.Send, ErrorCodeOf(ex));
                return false;
            }
        }

        public bool Stop()
        {
            var s = socket;
            if (s == null || Volatile.Read(ref closed) != 0)
            {
                return false;
            }
            Close(s, SocketOperation.Close, 0);
            return true;
        }

        private void Close(Socket s, SocketOperation operation, int errorCode)
        {
            lock (sync)
            {
                if (s != socket || closed != 0)
                {
                    return;
                }
                closed = 1;
            }
            try
            {
                s.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            s.Close();
            OnClose?.Invoke(this, operation, errorCode);
        }

        private static int ErrorCodeOf(Exception ex)
        {
            return ex is SocketException se ? se.ErrorCode : ex is OperationCanceledException ? (int)SocketError.TimedOut : -1;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
