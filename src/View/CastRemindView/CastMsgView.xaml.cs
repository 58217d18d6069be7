/*
 * Listens on the default weak-reference messenger for Bluetooth-open results. On failure it shows
 * an error text for three seconds, then sends a ShowCastMsgViewEvent with Show false to hide the
 * view.
 */
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Helper;
using ValvaTo.Model.EventHandles;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ValvaTo.View.CastRemindView
{
    public partial class CastMsgView : UserControl, IRecipient<OpenBluetoothEventArgs>
    {
        public CastMsgView()
        {
            InitializeComponent();
            WeakReferenceMessenger.Default.Register(this);
        }

        /// <summary>
        /// Successful results are ignored. Because Receive returns at its first await, the sender's
        /// Send call returns before the three-second delay ends.
        /// </summary>
        public async void Receive(OpenBluetoothEventArgs message)
        {
            if (!message.Success)
            {
                System.Diagnostics.Trace.WriteLine("获取到蓝牙打开结果"+DateTime.Now.ToString("O"));

                textNetError.Text = "蓝牙开启失败，请前往系统蓝牙并打开";
                await Task.Delay(3000);
                WeakReferenceMessenger.Default.Send(new ShowCastMsgViewEvent()
                {
                    Show = false
                });
            }
        }

    }
}
