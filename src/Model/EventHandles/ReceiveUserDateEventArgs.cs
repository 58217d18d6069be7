/*
 * Custom packet payload: a native pointer plus length, a managed byte array, and a socket id.
 */
using System;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 接受到用户自定义的包
    /// </summary>
    public class ReceiveUserDateEventArgs
    {
        public IntPtr DataintPtr { get; set; }
        public int length { get; set; }
        public byte[] Data { get; set; }
        public int SocketId { get; set; }
    }
}
