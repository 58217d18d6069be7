/*
 * Shows a banner 46 pixels above a cast window, sized from a caller-given width and height. It
 * closes and unregisters from the weak-reference messenger on its close button or as soon as a
 * cast window position change is announced.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;

namespace ValvaTo
{
    /// <summary>
    /// CostHeadMsg.xaml 的交互逻辑
    /// </summary>
    public partial class CostHeadMsg : Window, CommunityToolkit.Mvvm.Messaging.IRecipient<Model.EventHandles.CastWindowEvent.CastWindowPositionChangedEvent>
    {
        public CostHeadMsg(int top, int left, double width, double height)
        {
            InitializeComponent();
            Left = left;
            Top = top - 46;
            // The ratio is scaled to a height of 80% of the work area minus 76, plus 4. A work
            // area of 1000 with width 16 and height 9 gives (800 - 76) * 16 / 9 + 4 ≈ 1291.1.
            Width = (SystemParameters.WorkArea.Height * 0.8 - 76) * (width / height) + 4;
            CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Register<Model.EventHandles.CastWindowEvent.CastWindowPositionChangedEvent>(this);
        }
        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.UnregisterAll(this);
            Close();
        }

        public void Receive(Model.EventHandles.CastWindowEvent.CastWindowPositionChangedEvent message)
        {
            CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.UnregisterAll(this);
            Close();
        }
    }
}
