/*
 * Event payload holding its data as a raw JSON string field.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Android_Video_Decoder_Event
    {
        public string jsonData;
    }
}
