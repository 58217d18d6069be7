/*
 * EventArgs subclass reporting through Success whether opening Bluetooth succeeded.
 */
using System;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 打开蓝牙事件
    /// </summary>
    public class OpenBluetoothEventArgs : EventArgs
    {
        public bool Success { get; set; }
    }
}
