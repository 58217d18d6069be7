/*
 * Reasons a TCP connection closed; DisconnectFromTV is 0, the default.
 */
namespace ValvaTo.Model.Capture
{
    public enum TcpConnectClose
    {
        DisconnectFromTV = 0,
        ConnectTimeout = 1,
    }
}
