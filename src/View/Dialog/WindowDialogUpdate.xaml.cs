/*
 * Update prompt whose title, subtitle, message and button captions come from the constructor.
 * Cancel can be hidden, which leaves Done as the only button. Each button reports to LudpService
 * first, then sets DialogResult (false for cancel, true for done) and closes. Opening it with
 * ShowDialog is required for DialogResult.
 */
using ValvaTo.Services;
using System.Windows;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogUpdate : WindowShade
    {
        public WindowDialogUpdate(string title,string subTitle,string msg,string doneMsg, bool isDisplayCancel = true,string cancelMsg="取消")
        {
            InitializeComponent();
            txt_Title.Text = title;
            txt_SubTitle.Text = subTitle;
            txt_Msg.Text = msg;
            btnDone.Content = doneMsg;
            // cancelMsg defaults to "取消", so callers only pass it to relabel the cancel button.
            btnCancel.Content = cancelMsg;
            btnCancel.Visibility = isDisplayCancel ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionUP1002();
            DialogResult = false;
            Close();
        }

        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionUP1003();
            DialogResult=true;
            Close();
        }
    }
}
