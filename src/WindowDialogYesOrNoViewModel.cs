using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// The yes-or-no dialogs: the texts and close command of WindowDialogCostViewModel, the answer
    /// given, and how the message is aligned.
    /// </summary>
    public class WindowDialogYesOrNoViewModel : WindowDialogCostViewModel
    {
        private TextAlignment contentAlign = TextAlignment.Left;

        public WindowDialogYesOrNoViewModel(string title, string message, string buttonConfirmText, string buttonCancelText)
            : base(title, message, "", buttonConfirmText, buttonCancelText)
        {
        }

        /// <summary>
        /// The button that closed the dialog; None until one did.
        /// </summary>
        public ButtonResult DialogResult { get; private set; } = ButtonResult.None;

        public TextAlignment ContentAlign
        {
            get { return contentAlign; }
            set { contentAlign = value; RaisePropertyChanged(); }
        }

        public override void RaiseRequestClose(ButtonResult dialogResult)
        {
            DialogResult = dialogResult;
            base.RaiseRequestClose(dialogResult);
        }
    }
}
