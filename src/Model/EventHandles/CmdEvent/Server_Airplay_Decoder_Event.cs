/*
 * Wraps a single JSON string payload for a decoder port request.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Server_Airplay_Decoder_Event
    {
        /// <summary>
        /// 请求Airplay解码端口
        /// </summary>
        public string jsonData { get; set; }
    }
}
