/*
 * Yes/no dialog whose title, message and button captions live in a WindowDialogYesOrNoViewModel
 * set as DataContext, so the XAML bindings read them from there. RequestCloseResult reports
 * whether that view model's DialogResult ended as Yes. The image button only closes the window and
 * leaves the view model's result as it is.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Channels;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogHaveClose.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogHaveClose : WindowShade
    {
        public event EventHandler<ButtonResult> EventClosed;
        private WindowDialogYesOrNoViewModel viewModel { get; }

        /// <summary>
        /// Any value other than Yes reads as false, including no choice at all.
        /// </summary>
        public bool RequestCloseResult => viewModel.DialogResult == ButtonResult.Yes;
        public WindowDialogHaveClose(string title,string message,string buttonConfirmText,string buttonCancelText)
        {
            InitializeComponent();
            viewModel = new WindowDialogYesOrNoViewModel(title, message, buttonConfirmText, buttonCancelText);
            this.DataContext = viewModel;
        }

        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
