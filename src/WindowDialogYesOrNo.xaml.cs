/*
 * Modal yes/no dialog that binds its title, message and two button captions through a view model,
 * and reports whether the user answered Yes.
 */
using System;
using System.Windows;


namespace ValvaTo
{
    /// <summary>
    /// WindowDialogYesOrNo.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogYesOrNo : WindowShade
    {
        private WindowDialogYesOrNoViewModel viewModel;


        public event EventHandler<ButtonResult> EventClosed;

        public bool RequestCloseResult
        {
            get
            {
                // True only when the view model's result is Yes; every other result reads as
                // false.
                return viewModel.DialogResult == ButtonResult.Yes;
            }
        }

        public WindowDialogYesOrNo(string title, string message, string buttonConfirmText, string buttonCancelText)
        {
            InitializeComponent();
            this.viewModel = new WindowDialogYesOrNoViewModel(title, message, buttonConfirmText, buttonCancelText);
            this.DataContext = this.viewModel;
        }

        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            // Closes without recording an answer in the view model.
            this.Close();
        }
    }
}
