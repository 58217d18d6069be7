/*
 * Runs one RFCOMM socket service per fixed service UUID. Every received message goes to a single
 * callback supplied by the caller, and replies go back through whichever service most recently
 * received a message. Init must finish before sending, and sends are dropped until some message
 * has arrived.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValvaTo.Services
{
    public class BluetoothRfcommManage
    {
        private Dictionary<Guid, BluetoothSocketService> bsDic = new Dictionary<Guid, BluetoothSocketService>();

        private Action<string> bluetoothSocketMessageAction;
        private List<Guid> serviceUuidList;
        /// <summary>
        /// Stays empty until the first message arrives; BsMessageCallback then points it at the
        /// service that delivered that message.
        /// </summary>
        private Guid currentServiceId = Guid.Empty;
        public BluetoothRfcommManage() : this(null)
        {
        }

        public BluetoothRfcommManage(Action<string> action)
        {
            serviceUuidList = new List<Guid>();
            serviceUuidList.Add(Guid.Parse("00001105-0000-1000-8000-00805F9B34FB"));
            serviceUuidList.Add(Guid.Parse("00001104-0000-1000-8000-00805F9B34FB"));

            this.bluetoothSocketMessageAction = action;
        }

        public async Task Init()
        {
            bsDic.Clear();
            foreach (var id in this.serviceUuidList)
            {
                BluetoothSocketService bs = new BluetoothSocketService(id);
                // Each service is awaited in turn, so they start one after another in list order.
                await bs.Init();

                bs.AddBluetoothSocketMessageAction(BsMessageCallback);
                bsDic.Add(id, bs); 
            }
        }

        public async Task SendRfcommMessage(string msg)
        {
            if (currentServiceId != Guid.Empty)
            {
                await bsDic[currentServiceId].SendRfcommMessage(msg);
            }
        }

        private void BsMessageCallback(Guid guid, string msg)
        {
            currentServiceId = guid;
            this.bluetoothSocketMessageAction?.Invoke(msg);
        }
    }
}
