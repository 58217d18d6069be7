/*
 * Reports three Bluetooth flags: HID connection, BLE open state and pairing.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class BluetoothStatusEvent
    {
        public bool HidIsConnect { get; set; }
        public bool BleIsOpen { get; set; }

        public bool isPaired { get; set; }
    }
}
