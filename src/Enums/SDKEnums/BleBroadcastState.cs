/*
 * Lifecycle states of a BLE broadcast; Fail is -1, so zero means Create.
 */
namespace ValvaTo.Enums.SDKEnums
{
    public enum BleBroadcastState
    {
        Fail = -1,
        Create = 0,
        Stopped = 1,
        Begin = 2,
        Interrupt = 3,
        Successed = 4,
    }
}
