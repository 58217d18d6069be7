/*
 * Event payload pairing a device screen cast message with a show-audio flag.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Android_Video_Size_Event
    {
        public bool ShowAudio { get; set; }

        public DeviceCastMsgInfo DeviceScreen { get; set; }
    }
}
