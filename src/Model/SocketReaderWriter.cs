using System;
using Windows.Networking.Sockets;

namespace ValvaTo.Model
{
    /// <summary>
    /// The socket of a Wi-Fi Direct peer; disposing it closes the socket.
    /// </summary>
    public class SocketReaderWriter : IDisposable
    {
        private readonly StreamSocket socket;

        public SocketReaderWriter(StreamSocket socket)
        {
            this.socket = socket;
        }

        public void Dispose()
        {
            socket.Dispose();
        }
    }
}
