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
        /// Back handler wired from XAML; it does nothing when clicked.
        /// </summary>
        private void ButtonImage_Click_Back(object sender, RoutedEventArgs e)
        {

        }
    }
}
