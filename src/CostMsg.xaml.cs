/*
 * Shows a notice across the full width of its owner's bottom area that tracks the owner as it
 * moves. While it is open it listens for OpenBluetoothEventArgs messages. A failed result swaps in
 * a failure text, waits three seconds and closes the notice. Closing drops both the messenger
 * registration and the owner's move handler.
 */
using ValvaTo.Model.EventHandles;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;

namespace ValvaTo
{
    /// <summary>
    /// CostMsg.xaml 的交互逻辑
    /// </summary>
    public partial class CostMsg : Window, CommunityToolkit.Mvvm.Messaging.IRecipient<OpenBluetoothEventArgs>
    {

        public CostMsg(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            DataContext = MainViewModel.Instance;
            owner.LocationChanged += Owner_LocationChanged;
            // The owner lets go of a closed notice, so it is freed and no longer moved.
            Closed += (s, e) => owner.LocationChanged -= Owner_LocationChanged;
            Closed += CostMsg_Closed;
            // The first placement waits for Loaded rather than running in the constructor.
            Loaded += CostMsg_Loaded;
            // The notice takes the owner's width at construction, so centring in SyncPosition
            // leaves Left equal to the owner's Left.
            Width = owner.ActualWidth;
            CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Register<OpenBluetoothEventArgs>(this);
        }
        private void CostMsg_Loaded(object sender, RoutedEventArgs e)
        {
            SyncPosition();
        }
        private void CostMsg_Closed(object sender, EventArgs e)
        {
            CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Unregister<OpenBluetoothEventArgs>(this);
        }
        public void SyncPosition()
        {
            if (Owner.ActualHeight > 76)
            {
                Left = Owner.Left + ((Owner.ActualWidth - Width) / 2);
                // The notice sits 82 pixels (38 + 8 + 36) above the owner's bottom edge.
                Top = Owner.Top + ((Owner.Height) - 38 - 8 - 36);
            }
        }
        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            SyncPosition();
        }
        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
        public async void Receive(OpenBluetoothEventArgs message)
        {
            // A successful result leaves the notice as it is. Only a failure changes the text and
            // closes it.
            if (!message.Success)
            {
                Trace.WriteLine("获取到蓝牙打开结果" + DateTime.Now.ToString("O"));
                textNetError.Text = "蓝牙开启失败，请前往系统蓝牙并打开";
                // Awaiting the delay hands control back while the failure text stays visible.
                // Close runs when the three seconds have passed.
                await Task.Delay(3000);
                Close();
            }
        }
    }
}
