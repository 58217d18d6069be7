/*
 * Carries one decoded message's command number and UTF-8 text, as raised through
 * SocketServer.EventReceiveInfo.
 */
namespace ValvaTo.Helper.Sockket
{
    public class SocketMsgInfo
    {
		public int Cmd { get; set; }

		public string Msg { get; set; }
	}
}
