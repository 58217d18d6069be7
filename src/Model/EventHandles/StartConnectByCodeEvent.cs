/*
 * Event payload carrying the cast code string used to start a connection.
 */
using ValvaTo.Model.EventHandles;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 通过投射码进行投屏
    /// </summary>
    public class StartConnectByCodeEvent
    {
        public string Code { get; set; }
    }
}
