/*
 * Holds the cmd, index, state and ip fields that the derived socket messages inherit.
 */
namespace ValvaTo.Model.BluetoothSocket
{
    public class BLESocketBaseModel
    {
        public string cmd { get; set; }

        public long index { get; set; }

        public int state { get; set; }

        public string ip { get; set; }
    }
}
