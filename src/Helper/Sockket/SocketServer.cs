using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ValvaTo.Helper.Sockket;

namespace ValvaTo.Helper.Sockket
{
    public class SocketServer
    {
		public static event EventHandler<SocketMsgInfo> EventReceiveInfo;

		/// <summary>
		/// 初始化socket服务
		/// </summary>
		/// <returns></returns>
		public static bool InitSocket()
		{
			try
			{
				IPAddress ip = IPAddress.Parse("127.0.0.1");
				IPEndPoint point = new IPEndPoint(ip, 40101);//创建服务端终结点对象
				Socket msgServer = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.IP);//实例化服务端Socket
				msgServer.Bind(point);//让当前Socket实例和服务端终结点对象绑定
				msgServer.Listen(100);//设置服务监听的Socket队列数

				// The accept loop never returns, so it runs on its own thread, and InitSocket
				// returns true once binding and listening succeed. A port already in use fails at
				// Bind and returns false.
				Thread startThread = new Thread(() =>
				{
					ListenerMsg(msgServer);
				});
				startThread.Start();
				return true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("SocketServer InitSocket error " + ex.ToString());
				LogHelper.Error("SocketServer InitSocket error " + ex.ToString());

				return false;
			}
		}


		/// <summary>
		/// 监听端口收到的消息
		/// </summary>
		public static void ListenerMsg(Socket msgServer)
		{

			// Accept errors are logged and the loop keeps waiting for the next client.
			while (true)
			{
				try
				{
					Socket handler = msgServer.Accept();//接受一个客户端连接
					Trace.WriteLine("socket创建链接" + handler.RemoteEndPoint?.ToString() + " " + msgServer.LocalEndPoint?.ToString());

					Thread thread = new Thread(() =>
					{
						MsgReceive(handler);
					});
					thread.Start();

				}
				catch (Exception ex)
				{
					Trace.WriteLine("SocketServer ListenerMsg error " + ex.ToString());
					LogHelper.Error("SocketServer ListenerMsg error " + ex.ToString());
				}
			}
		}

		public static void MsgReceive(Socket handler)
		{
			// Every path through the body ends in break, so each connection yields at most one
			// message.
			while (true)
			{
				try
				{
					//包头+指令+内容
					//│_32│_32│_n│
					byte[] recMsgLen = ReceiveExact(handler, 4);
					if (recMsgLen == null)
					{
						handler.Shutdown(SocketShutdown.Both);
						handler.Close();
						handler.Dispose();

						break;
					}

					// Read in host byte order, matching SocketClient's header. A value of 6 means
					// 4 command bytes plus 2 text bytes.
					int dataSize = BitConverter.ToInt32(recMsgLen, 0);

					//包头长度至少包含4字节指令
					if (dataSize < 4)
					{
						Trace.WriteLine("SocketServer MsgReceive invalid length " + dataSize);
						LogHelper.Error("SocketServer MsgReceive invalid length " + dataSize);

						handler.Shutdown(SocketShutdown.Both);
						handler.Close();
						handler.Dispose();

						break;
					}

					//正文+指令 总长度，按实际收到的数据逐块读取
					byte[] recDataMsg = ReceiveExact(handler, dataSize);
					if (recDataMsg == null)
					{
						handler.Shutdown(SocketShutdown.Both);
						handler.Close();
						handler.Dispose();

						break;
					}

					//指令4字节
					byte[] cmdData = new byte[4];
					Array.Copy(recDataMsg, 0, cmdData, 0, 4);

					//正文内容不定长
					byte[] bodyData = new byte[dataSize - 4];
					Array.Copy(recDataMsg, 4, bodyData, 0, dataSize - 4);

					// The command value comes from the first two of the four command bytes, read
					// as a 16-bit integer.
					int cmd = BitConverter.ToInt16(cmdData);

					string msg = System.Text.Encoding.UTF8.GetString(bodyData);

					Trace.WriteLine("SocketServer MsgReceive msg:" + msg);

					LogHelper.Info("SocketServer MsgReceive num:" + dataSize);
					LogHelper.Info("SocketServer MsgReceive cmd:" + cmd);
					LogHelper.Info("SocketServer MsgReceive msg:" + msg);

					// Runs synchronously on this connection's thread, so the socket is closed only
					// after all handlers return.
					EventReceiveInfo?.Invoke(null, new SocketMsgInfo
					{
						Cmd = cmd,
						Msg = msg
					});

					handler.Shutdown(SocketShutdown.Both);
					handler.Close();
					handler.Dispose();

					break;
				}
				catch (SocketException ex)
				{
					// WSA 10054 is a connection reset and 10060 is a timeout. Both end the loop.
					// Other socket errors are logged and end it too, since the connection is
					// broken and a message read in part can't be resumed.
					if (ex.ErrorCode == 10054 || ex.ErrorCode == 10060)//当前客户端强行断开连接则退出死循环
					{
						handler.Shutdown(SocketShutdown.Both);
						handler.Close();
						handler.Dispose();

						break;
					}
					else
					{
						Trace.WriteLine("SocketServer MsgReceive error " + ex.ToString());
						LogHelper.Error("SocketServer MsgReceive error " + ex.ToString());
						handler.Close();

						break;
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine("SocketServer MsgReceive error " + ex.ToString());
					LogHelper.Error("SocketServer MsgReceive error " + ex.ToString());
					handler.Close();

					break;
				}
			}
		}

		/// <summary>
		/// 读取指定字节数，连接关闭时返回null
		/// </summary>
		private static byte[] ReceiveExact(Socket handler, int size)
		{
			// Reads in chunks of at most 8192 bytes. For a size of 10000, the first Receive asks
			// for up to 8192 bytes and later calls ask for what remains, until all 10000 arrive. A
			// Receive result of 0 means the peer closed, so the partial data is dropped and null
			// returned.
			using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
			{
				byte[] chunk = new byte[Math.Min(size, 8192)];
				int remaining = size;
				while (remaining > 0)
				{
					int result = handler.Receive(chunk, 0, Math.Min(remaining, chunk.Length), SocketFlags.None);
					if (result <= 0)
					{
						return null;
					}
					buffer.Write(chunk, 0, result);
					remaining -= result;
				}
				return buffer.ToArray();
			}
		}
	}
}
