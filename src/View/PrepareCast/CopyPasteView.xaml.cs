using CommunityToolkit.Mvvm.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo.View.PrepareCast
{
    /// <summary>
    /// Interaction logic for CopyPasteView.xaml
    /// </summary>
    public partial class CopyPasteView : UserControl
    {
        public CopyPasteView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Back handler wired from XAML; it closes this page.
        /// </summary>
        private void ButtonImage_Click_Back(object sender, RoutedEventArgs e)
        {
            WeakReferenceMessenger.Default.Send(new Model.EventHandles.CloseSubViewEventHandle());
        }
    }
}
