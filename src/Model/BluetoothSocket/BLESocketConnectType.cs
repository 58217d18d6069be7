/*
 * Connection target, Phone or PC; Phone is 0 and so the default.
 */
namespace ValvaTo.Model.BluetoothSocket
{
    public enum BLESocketConnectType
    {
        Phone = 0,
        PC = 1,
    }
}
