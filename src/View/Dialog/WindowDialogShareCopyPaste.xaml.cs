/*
 * Confirmation dialog that shows the given share text and returns the choice through DialogResult:
 * Share sets true, Cancel sets false, and each closes the window. It must be opened with
 * ShowDialog, since setting DialogResult otherwise throws.
 */
using System.Windows;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogShareCopyPaste.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogShareCopyPaste : WindowShade
    {
        public WindowDialogShareCopyPaste(string shareContent)
        {
            InitializeComponent();
            tbContent.Text = shareContent;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btnShare_Click(object sender, RoutedEventArgs e)
        {
            DialogResult=true;
            Close();
        }
    }
}
