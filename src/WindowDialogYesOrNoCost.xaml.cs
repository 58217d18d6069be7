/*
 * Yes/no dialog built on the owner-less WindowShadeCost base; it shares the plain dialog's view
 * model, so its bound text and Yes check match WindowDialogYesOrNo.
 */
using System;
using System.Windows;


namespace ValvaTo
{
    /// <summary>
    /// WindowDialogYesOrNoCost.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogYesOrNoCost : WindowShadeCost
    {
        private WindowDialogYesOrNoViewModel viewModel;


        public event EventHandler<ButtonResult> EventClosed;

        public bool RequestCloseResult
        {
            get
            {
                // Reads the result the view model holds; only Yes gives true.
                return viewModel.DialogResult == ButtonResult.Yes;
            }
        }

        public WindowDialogYesOrNoCost(string title, string message, string buttonConfirmText, string buttonCancelText)
        {
            InitializeComponent();
            // Created after InitializeComponent so the loaded XAML bindings resolve against this
            // view model once DataContext is set.
            this.viewModel = new WindowDialogYesOrNoViewModel(title, message, buttonConfirmText, buttonCancelText);
            this.DataContext = this.viewModel;
        }

        /// <summary>
        /// The × answers No; the caller's answer handler closes the dialog.
        /// </summary>
        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            (DataContext as WindowDialogCostViewModel)?.CloseDialogCommand.Execute(bool.FalseString);
        }
    }
}
