/*
 * Waiting dialog whose WindowDialogPayWaitViewModel decides when to close by raising RequestClose
 * with a nullable result and a message. The handler calls MemberViewModel.Instance.ActionHY1008,
 * stores the pair back on the view model and closes the window.
 */
using ValvaTo.ViewModel.Settings;
using System.Windows;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogPayWaitView.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogPayWaitView : WindowShade
    {
        private WindowDialogPayWaitViewModel viewModel { get; }

        public (bool? result, string msg) RequestCloseResult => viewModel.RequestCloseResult;
        public WindowDialogPayWaitView()
        {
            InitializeComponent();
            viewModel = new WindowDialogPayWaitViewModel();
            viewModel.RequestClose += ViewModel_RequestClose;

            this.DataContext = viewModel;
        }

        private void ViewModel_RequestClose(bool? arg1, string arg2)
        {
            MemberViewModel.Instance.ActionHY1008();
            // The pair is stored before Close so RequestCloseResult already holds the outcome once
            // the window is gone.
            viewModel.RequestCloseResult = (arg1, arg2);
            this.Close();
        }
    }
}
