/*
 * Holds the state of one file transfer for a WPF view. The setters with bodies call
 * RaisePropertyChanged so that bindings refresh, while the auto-properties only store device and
 * file details. ReSet returns the object to an empty, waiting state so it can be reused for the
 * next transfer. SetMsg then applies each state the SDK reports, filtered by TaskId. When a state
 * is final (done or failed), SetMsg also sets the progress, visibility and colours, so the view
 * shows the outcome without further calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ValvaTo.Enums;

namespace ValvaTo.Model
{
    /// <summary>
    /// The file transfer shown in the window: who it is with, its files, its state and progress.
    /// </summary>
    public class TaskModel : NotifyObject
    {
        private string taskId;
        private TaskState currentState;
        private bool isVisible;
        private int progress;
        private string transferLength;
        private string taskStateForeground;
        private string progressBarForeground;
        private bool progressBarVisible;
        private bool transferRateVisible;
        /// <summary>
        /// Starts true, so the state text shows before any setter runs; this matches what ReSet
        /// sets.
        /// </summary>
        private bool taskStateVisible = true;

        public string TaskId
        {
            get { return taskId; }
            set { taskId = value; RaisePropertyChanged(); }
        }

        public TaskState CurrentState
        {
            get { return currentState; }
            // Also notifies IsFailed, because that computed property depends on CurrentState and
            // has no setter of its own to raise the change.
            set { currentState = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(IsFailed)); }
        }

        /// <summary>
        /// The transfer ended without its files: refused, cancelled or failed.
        /// </summary>
        public bool IsFailed => CurrentState == TaskState.Reject || CurrentState >= TaskState.TransferCancel && CurrentState != TaskState.TransferDone;

        /// <summary>
        /// This and the auto-properties down to FirstFileName raise no change notification, so a
        /// bound view sees a new value only when it reads the property again.
        /// </summary>
        public bool IsFile { get; set; }

        public string DeviceId { get; set; }

        public string DeviceName { get; set; }

        public DeviceType DeviceType { get; set; }

        public int FileCount { get; set; }

        public TaskType TaskType { get; set; }

        public DateTime starttime { get; set; }

        /// <summary>
        /// ReSet sets this to null, so readers must handle a missing list.
        /// </summary>
        public List<TransferFileInfo> ReviceFileList { get; set; }

        public FileType FileTypeView { get; set; }

        public string SumFileSize { get; set; }

        public long taskSumFileSize { get; set; }

        public string FirstFileName { get; set; }

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; RaisePropertyChanged(); }
        }

        public int Progress
        {
            get { return progress; }
            set { progress = value; RaisePropertyChanged(); }
        }

        public string TransferLength
        {
            get { return transferLength; }
            set { transferLength = value; RaisePropertyChanged(); }
        }

        public string TaskStateForeground
        {
            get { return taskStateForeground; }
            set { taskStateForeground = value; RaisePropertyChanged(); }
        }

        public string ProgressBarForeground
        {
            get { return progressBarForeground; }
            set { progressBarForeground = value; RaisePropertyChanged(); }
        }

        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisible ? Visibility.Visible : Visibility.Collapsed; }
            // Stored as a bool: Hidden is saved as not visible and reads back as Collapsed, so
            // only Visible and Collapsed round-trip.
            set { progressBarVisible = value == Visibility.Visible; RaisePropertyChanged(); }
        }

        public Visibility TransferRateVisibility
        {
            get { return transferRateVisible ? Visibility.Visible : Visibility.Collapsed; }
            set { transferRateVisible = value == Visibility.Visible; RaisePropertyChanged(); }
        }

        public Visibility TaskStateVisibility
        {
            get { return taskStateVisible ? Visibility.Visible : Visibility.Collapsed; }
            set { taskStateVisible = value == Visibility.Visible; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Back to an empty task before a new transfer.
        /// </summary>
        public void ReSet()
        {
            // An empty TaskId makes SetMsg accept the next state of any task until a new id is
            // set.
            TaskId = "";
            CurrentState = TaskState.Waiting;
            IsFile = true;
            DeviceId = "";
            DeviceName = "";
            FileCount = 0;
            ReviceFileList = null;
            SumFileSize = "";
            taskSumFileSize = 0;
            FirstFileName = "";
            Progress = 0;
            TransferLength = "";
            // ProgressBarVisibility and the two foreground colours are left as they were, so they
            // keep the last transfer's values until SetMsg or a caller changes them.
            TransferRateVisibility = Visibility.Collapsed;
            TaskStateVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Takes the state the SDK reports for this task; a state of another task is ignored.
        /// </summary>
        public void SetMsg(FileTransferState info)
        {
            // The filter applies only when an id is set: with TaskId "a", a state for task "b"
            // returns here unchanged, while with an empty TaskId every state is taken.
            if (!string.IsNullOrEmpty(TaskId) && info.taskId != TaskId)
            {
                return;
            }
            // Must come before the checks below, since IsFailed reads CurrentState.
            CurrentState = info.stat;
            if (info.stat == TaskState.TransferDone)
            {
                // SetMsg changes Progress only here, forcing it to 100 on completion whatever was
                // last shown; any other state leaves Progress as it is.
                Progress = 100;
            }
            if (IsFailed || info.stat == TaskState.TransferDone)
            {
                // Set through the fields, so that a state takes without the WPF types loaded.
                transferRateVisible = false;
                taskStateVisible = true;
                // The fields were set directly, so the change events are raised by name here in
                // place of the setters.
                RaisePropertyChanged(nameof(TransferRateVisibility));
                RaisePropertyChanged(nameof(TaskStateVisibility));
                // WPF colour strings in #AARRGGBB or #RRGGBB form: red text and bar on failure; on
                // completion, partly transparent white text and a blue bar.
                TaskStateForeground = IsFailed ? "#EB5757" : "#99FFFFFF";
                ProgressBarForeground = IsFailed ? "#EB5757" : "#1A6BFC";
            }
        }
    }
}
