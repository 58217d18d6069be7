/*
 * Local UI message: an integer command code plus a string payload.
 */
namespace ValvaTo.Model
{
    /// <summary>
    /// 本机UI通信
    /// </summary>
    public class RecvCmdByUIEventArgs
    {
        public int cmd { get; set; }
        public string data { get; set; }
    }
}
