/*
 * Shows a message dialog whose texts come from a WindowDialogYesOrNoViewModel built for each
 * instance. Its close button simply closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// WindowDialogYes.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogYes : WindowShade
    {
        /// <summary>
        /// buttonCancelText defaults to null and is passed to the view model unchanged.
        /// </summary>
        public WindowDialogYes(string title, string message, string buttonConfirmText, string buttonCancelText = null)
        {
            InitializeComponent();
            this.DataContext = new WindowDialogYesOrNoViewModel(title, message, buttonConfirmText, buttonCancelText);
        }

        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
