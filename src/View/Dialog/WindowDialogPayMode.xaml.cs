/*
 * Payment-mode dialog built on the same WindowDialogYesOrNoViewModel as the yes/no dialogs and
 * bound through DataContext. RequestCloseResult is three-state. Closing through the image button
 * first calls MemberViewModel.Instance.ActionHY1005.
 */
using ValvaTo.ViewModel.Settings;
using System;
using System.Windows;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogPayMode.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogPayMode : WindowShade
    {
        public event EventHandler<ButtonResult> EventClosed;
        private WindowDialogYesOrNoViewModel viewModel { get; }

        /// <summary>
        /// Example: None gives null, Yes gives true, and any other value gives false.
        /// </summary>
        public bool? RequestCloseResult => viewModel.DialogResult == ButtonResult.None ? null : viewModel.DialogResult == ButtonResult.Yes;
        public WindowDialogPayMode(string title,string message,string buttonConfirmText,string buttonCancelText)
        {
            InitializeComponent();
            viewModel = new WindowDialogYesOrNoViewModel(title, message, buttonConfirmText, buttonCancelText);
            this.DataContext = viewModel;
        }

        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            MemberViewModel.Instance.ActionHY1005();
            this.Close();
        }
    }
}
