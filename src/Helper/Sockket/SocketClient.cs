/*
 * Sends one framed UTF-8 text message over TCP per connection. Connecting opens the socket and
 * sets IsConnect, and SendMsg writes a length-prefixed command frame and then closes. The frame
 * layout matches what SocketServer.MsgReceive reads.
 */
using System;
using System.Net;
using System.Net.Sockets;
using ValvaTo.Helper.Sockket;

namespace ValvaTo.Helper.Sockket
{
	public class SocketClient
	{
		private TcpClient tcpClient { get; set; }
		public bool IsConnect { get; set; }

		/// <summary>
		/// Any failure to parse the address or to connect is swallowed and leaves IsConnect false.
		/// </summary>
		public void Connecting(string ip, int port)
		{
			try
			{
				tcpClient = new TcpClient();

				tcpClient.Connect(IPAddress.Parse(ip), port);

				IsConnect = true;
			}
			catch
			{
			}
		}


		public void SendMsg(int cmd, string msg)
		{
			int bodyDataSize = System.Text.Encoding.UTF8.GetBytes(msg).Length;//实际数据大小
			byte[] data = new byte[4 + 4 + bodyDataSize];//待发送的数据

			//包头+指令+内容
			//│_32│_32│_n│
			//包头4字节，值为指令+正文的长度
			byte[] bytesNum = BitConverter.GetBytes(bodyDataSize + 4);//实际数据 + cmd消息号 占4字节
			// For "hi" the body is 2 bytes, so the header holds 6 and the whole frame is 10 bytes.
			// The length and the command use BitConverter's host byte order.
			Array.Copy(bytesNum, 0, data, 0, 4);

			//指令4字节
			byte[] bytesCmd = BitConverter.GetBytes(cmd);
			Array.Copy(bytesCmd, 0, data, 4, 4);

			//正文内容不定长度
			byte[] bytesContent = System.Text.Encoding.UTF8.GetBytes(msg);
			Array.Copy(bytesContent, 0, data, 8, bodyDataSize);

			LogHelper.Info("SocketClient SendMsg dataSize:" + bodyDataSize);
			LogHelper.Info("SocketClient SendMsg msg:" + msg);

			tcpClient.Client.Send(data);

			// Closing after each send means Connecting must be called again before the next
			// SendMsg.
			DeConnecting();
		}

		public void DeConnecting()
		{
			if (IsConnect)
			{
				tcpClient.Close();
				tcpClient = null;
				IsConnect = false;
			}
		}

	}
}
