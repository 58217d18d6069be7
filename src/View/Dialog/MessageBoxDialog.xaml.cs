/*
 * Shows a message with an optional success or failure icon and closes on its single button. When
 * built as a member dialog, the button first calls MemberViewModel's shared instance, picking the
 * call from the IsFinish value set at construction. Any exception from that call is caught and the
 * window still closes.
 */
using System.Windows;
using ValvaTo.ViewModel.Settings;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// MessageBoxDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxDialog : WindowShade
    {
        /// <summary>
        /// isFinish is three-state: true shows the success icon and a "完成" button, false shows
        /// the failure icon, and null shows neither icon.
        /// </summary>
        public MessageBoxDialog(string msg,bool isMemberDialog,bool? isFinish )
        {
            InitializeComponent();
            IsFinish = isFinish;
            this.isMemberDialog = isMemberDialog;
            this.txtMsg.Text = msg;
            // Because IsFinish is compared to true and false, null leaves both icons collapsed.
            this.imgSuccess.Visibility = isFinish == true ? Visibility.Visible : Visibility.Collapsed;
            this.imgFailure.Visibility = isFinish == false  ? Visibility.Visible : Visibility.Collapsed;
            this.btnMsg.Content = isFinish == true ? "完成" : "确定";
        }

        public bool? IsFinish { get; set; }

        private bool isMemberDialog { get; set; } = false;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A non-member dialog only closes. A member dialog calls ActionHY1014 when
                // IsFinish is true, and ActionHY1011 when it is false or null.
                if (!isMemberDialog)
                {

                }
                else
                {
                    //支付完成或失败
                    if (IsFinish == true)
                        MemberViewModel.Instance.ActionHY1014();
                    else
                        MemberViewModel.Instance.ActionHY1011();
                }
            }
            catch
            {
            }
            finally
            {
                // Close sits in finally so the dialog shuts even when the member call throws.
                Close();
            }
        }
    }
}
