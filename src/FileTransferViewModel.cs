/*
 * Connects a file-transfer helper singleton to the UI. The constructor subscribes to the helper's
 * log, request, state, error and progress events and creates the commands the views bind to. A
 * send goes through TransferInit, then TransferFileHandler, then SendFile, which asks the helper
 * for a transfer on a worker thread and stores the returned task id. An incoming request fills the
 * shared TaskModel on the UI thread and is accepted at once through ReviceTansferHandler, and
 * later state and progress events update that same object. Every flow writes into one TaskModel
 * instance, so a new send or request replaces the details of the previous one, and nothing is sent
 * until TransferInit has succeeded.
 */
using ValvaTo.Helper.Log;
using ValvaTo.Model;
using ValvaTo.ViewModel;
using ValvaTo.ViewModel.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ValvaTo
{
    /// <summary>
    /// Reached through Instance, though the constructor is public, and every construction
    /// subscribes that object's handlers to the helper's events again.
    /// </summary>
    public class FileTransferViewModel : NotifyObject
    {
        /// <summary>
        /// Local device identifier handed to the helper's Init in TransferInit.
        /// </summary>
        public string DeviceId { get; set; } = "DC215CEFAA2D";

        private static FileTransferViewModel instance;
        /// <summary>
        /// Created on the first read and reused afterwards.
        /// </summary>
        public static FileTransferViewModel Instance
        {
            get
            {
                if (instance == null)
                    instance = new FileTransferViewModel();

                return instance;
            }
        }
        public FileTransferViewModel()
        {
            // Each handler runs on whatever thread the helper raises the event from. Only the
            // request handler moves its work to the UI dispatcher.
            FileTransferHelper.Instance.eventFTLog += new Action<int, string>(FileTransfer_EventFTLog);
            FileTransferHelper.Instance.eventFTRequest += new Action<FileTransferRequestInfo>(FileTransfer_EventFTRequest);
            FileTransferHelper.Instance.eventFTState += new Action<FileTransferState>(FileTransfer_EventFTState);
            FileTransferHelper.Instance.eventFTError += new Action<FileTransferError>(FileTransfer_EventFTError);
            FileTransferHelper.Instance.eventFTProgress += new Action<FileTransferProgress>(FileTransfer_EventFTProgress);

            CommandReSendTansfer = new Command(CommandReSendTansferHandler);
            CommandReviceTansfer = new Command(CommandReviceTansferHandler);
            CommandCancelRevice = new Command(CommandCancelReviceHandler);
            CommandReject = new Command(CommandRejectHandler);
            CommandOpenFilePath=new Command(CommandOpenFilePathHanler);
        }

        /// <summary>
        /// 重发任务
        /// </summary>
        /// <param name="obj"></param>
        private void CommandReSendTansferHandler(object obj)
        {
            // Retries on a worker thread. The model shows Waiting first, then ReTask reruns the
            // same TaskId toward the connect IP of MainViewModel's selected item, and any nonzero
            // result marks the model InError.
            Task.Run(() =>
            {
                var model = (TaskModel)obj;
                model.CurrentState = TaskState.Waiting;
                int result=FileTransferHelper.Instance.ReTask(model.TaskId, MainViewModel.Instance.SelectItem.connectip);
                if (result != 0)
                {
                    model.CurrentState = TaskState.InError;
                }
            });
        }

        /// <summary>
        /// 接收文件传输
        /// </summary>
        /// <param name="obj"></param>
        private void CommandReviceTansferHandler(object obj)
        {
            // Manual acceptance shares this path with the automatic acceptance in
            // FileTransfer_EventFTRequest.
            ReviceTansferHandler(obj);
        }

        private void CommandCancelReviceHandler(object obj)
        {
            try
            {
                var model = (TaskModel)obj;
                Console.WriteLine("取消文件");
                // Cancels by TaskId with an empty second argument. A parameter that is not a
                // TaskModel fails the cast and is only logged.
                FileTransferHelper.Instance.CancelFileTransfer(model.TaskId, "");
            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输失败:" + ex.ToString());
            }
        }
        public void TransferDoneHanler(object obj)
        {
            try
            {
                var model = (TaskModel)obj;
                LogHelper.Info("打开文件传输保存文件夹:" + SettingsPageViewModel.Instance.FileSavePath);
                // Opens the configured save folder in Explorer. The TaskModel cast only fails for
                // a wrong parameter type, because the model's data is not used.
                Process.Start("Explorer.exe", SettingsPageViewModel.Instance.FileSavePath);
            }
            catch (Exception ex)
            {
                LogHelper.Info("打开传输文件保存文件夹发生异常");
            }

        }
        private void CommandOpenFilePathHanler(object obj)
        {
            // Opens the same folder as TransferDoneHanler, but without its try/catch or log line.
            Process.Start("Explorer.exe", SettingsPageViewModel.Instance.FileSavePath);
        }
        private void CommandRejectHandler(object obj)
        {
            try
            {   
                var model = (TaskModel)obj;
                // Differs from acceptance in ReviceTansferHandler only in the second argument, 1
                // here against 0 there. Both pass the save path and 1 as the last argument.
                FileTransferHelper.Instance.FileTransferResponse(model.TaskId, 1, SettingsPageViewModel.Instance.FileSavePath, 1);                
            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输失败:" + ex.ToString());
            }
        }

        /// <summary>
        /// 文件传输事件
        /// </summary>
        /// <param name="device"></param>
        /// <param name="pathList"></param>
        public void TransferFileHandler(XTDevice device, List<string> pathList)
        {
            try
            {
                bool hasFile = false;
                bool hasDirectory = false;
                // The scan stops at the first path that exists. A file sets hasFile and a folder
                // sets hasDirectory, so at most one flag is set and the first existing entry
                // decides the transfer type. For example ["C:\a.txt", "C:\dir"] sets only hasFile.
                // If no path exists, nothing is sent, but TaskModel is still reset below.
                for (int i = 0; i < pathList.Count; i++)
                {
                    string path = pathList[i].ToString();
                    if (File.Exists(path))
                    {
                        hasFile = true;
                        break;
                    }
                    if (Directory.Exists(path))
                    {
                        hasDirectory = true;
                        break;
                    }
                }


                #region 默认任务 发送任务
                // Resets the shared TaskModel and fills it as a fresh sender task before the send.
                // TaskId stays empty until SendFile gets one back from the helper.
                TaskModel.ReSet();
                TaskModel.TaskId = "";
                TaskModel.CurrentState = TaskState.Waiting;
                TaskModel.IsFile = true;
                TaskModel.DeviceId = device.deviceId;
                TaskModel.DeviceName = device.customizedName;
                TaskModel.FileCount = pathList.Count;
                TaskModel.DeviceType = device.deviceType;
                TaskModel.TaskType = TaskType.sender;
                TaskModel.starttime = DateTime.Now;
                TaskModel.TaskStateForeground = "#99FFFFFF";
                TaskModel.ProgressBarForeground = "#1A6BFC";
                TaskModel.ProgressBarVisibility = Visibility.Visible;
                TaskModel.IsVisible = true;
                TaskModel.Progress = 0;
                if (hasFile)
                {
                    TaskModel.IsFile = true;
                    // Type 0 is sent for files and type 1 for folders. All paths travel as one
                    // comma-joined string, e.g. "a.txt,b.txt", with an empty id and the show-view
                    // flag set.
                    Instance.SendFile(0, string.Join(",", pathList), device, "",true);
                }
                if (hasDirectory)
                {
                    TaskModel.IsFile = false;
                    Instance.SendFile(1, string.Join(",", pathList), device, "", true);
                }
                #endregion

            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输失败:" + ex.ToString());
            }
        }

        /// <summary>
        /// Holds the last successful Init result, and stays 99 until Init has returned 0. Only the
        /// value 0 lets SendFile send and stops TransferInit from initializing again. A failed Init
        /// leaves it at 99, so the next TransferInit call tries again.
        /// </summary>
        int isFileTransferInit = 99;

        //显示列表
        private ObservableCollection<XTDevice> mDeviceListShow = null;
        public ObservableCollection<XTDevice> DeviceListShow
        {
            get
            {
                // Created on the first read, so bindings get an empty collection rather than null
                // unless the setter assigns null.
                if (mDeviceListShow == null)
                {
                    mDeviceListShow = new ObservableCollection<XTDevice>();
                }
                return mDeviceListShow;
            }
            set
            {
                mDeviceListShow = value;
                this.RaisePropertyChanged("DeviceListShow");
            }
        }

        //显示选中
        private XTDevice mSelectDevice = null;
        public XTDevice SelectDevice
        {
            get
            {
                return mSelectDevice;
            }
            set
            {
                mSelectDevice = value;
                this.RaisePropertyChanged("SelectDevice");
            }
        }


        #region 绑定属性

        private string phoneIP;
        public string PhoneIP
        {
            get
            {
                return phoneIP;
            }
            set
            {
                phoneIP = value;
                this.RaisePropertyChanged("PhoneIP");
                Trace.WriteLine("phoneIP:" + phoneIP);
            }
        }

        public ObservableCollection<TaskModel> SenderFileModelList { get; set; } = new ObservableCollection<TaskModel>();

        public ObservableCollection<TaskModel> ReceiverFileModelList { get; set; } = new ObservableCollection<TaskModel>();

        BatchFilesTransferModel currentModel;

        /// <summary>
        /// Most recent incoming request, overwritten by every request event.
        /// </summary>
        FileTransferRequestInfo currentFileTransferRequestInfo = default;
        /// <summary>
        /// TransferInit stores both ports before calling Init, so they keep the new values even
        /// when Init fails.
        /// </summary>
        public int ControlPort { get; private set; }
        public int DataPort { get; private set; }

        /// <summary>
        /// The single model shared by the send path, the incoming-request path and the state and
        /// progress handlers.
        /// </summary>
        TaskModel taskModel = new TaskModel();

        public TaskModel TaskModel
        {
            get
            {
                return taskModel;
            }
            set
            {
                taskModel = value;
                this.RaisePropertyChanged("TaskModel");
            }
        }

        bool _visibilitySenderList;
        public bool VisibilitySenderList
        {
            get
            {
                return _visibilitySenderList;
            }
            set
            {
                _visibilitySenderList = value;
                this.RaisePropertyChanged("VisibilitySenderList");
            }
        }

        bool _visibilityReceiveList;
        public bool VisibilityReceiveList

        {
            get
            {
                return _visibilityReceiveList;
            }
            set
            {
                _visibilityReceiveList = value;
                this.RaisePropertyChanged("VisibilityReceiveList");
            }
        }

        public Command CommandReSendTansfer { get; set; }
        public Command CommandReviceTansfer { get; set; }
        public Command CommandCancelRevice { get; set; }
        public Command CommandReject { get; set; }
        public Command CommandOpenFilePath { get; set; }

        #endregion

        #region 事件
        private void FileTransfer_EventFTState(FileTransferState info)
        {
            Trace.WriteLine("--------+++++文件传输stat：" + info.stat.ToString());
            // The state is applied to the shared TaskModel without comparing task ids.
            TaskModel.SetMsg(info);
        }

        private void FileTransfer_EventFTLog(int arg1, string arg2)
        {
        }

        public void ReviceTansferHandler(object obj)
        {
            try
            {
                // A minimized main window is shown, restored and activated before accepting, so an
                // incoming transfer brings the application forward.
                if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                {
                    Application.Current.MainWindow.Show();
                    Application.Current.MainWindow.WindowState = WindowState.Normal;
                    Application.Current.MainWindow.Activate();
                }
                #region 默认任务 接收任务
                // The response is sent off the UI thread. The surrounding catch covers only the
                // window handling, not exceptions thrown inside this task.
                Task.Run(() =>
                {
                    var model = (TaskModel)obj;
                    Console.WriteLine("接收文件");
                    // Passes 0 as the second argument and saves into the folder set in the
                    // settings page.
                    FileTransferHelper.Instance.FileTransferResponse(model.TaskId, 0, SettingsPageViewModel.Instance.FileSavePath, 1);
                });

                #endregion

            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输失败:" + ex.ToString());
            }
        }

        public event EventHandler<FileTransferState> EventFTState;
        public event EventHandler<FileTransferProgress> EventFTProgress;

        private void FileTransfer_EventFTRequest(FileTransferRequestInfo info)
        {
            currentFileTransferRequestInfo = info;
            LogHelper.Info(@"FileTransfer_EventFTRequest taskId: " + currentFileTransferRequestInfo.taskId);
            LogHelper.Info(@"FileTransfer_EventFTRequest : " + ValvaTo.Helper.Log.JsonHelper.ToJson(currentFileTransferRequestInfo));

            // Invoke blocks the helper's calling thread until the UI thread has filled the
            // TaskModel and started the acceptance.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                #region 默认任务 接收任务
                //收到文件传输请求
                long taskSumFileSize = 0;
                foreach (var fileItem in currentFileTransferRequestInfo.fileList)
                {
                    // Adds up the sizes of all listed files. Sizes 1000 and 2500 give
                    // taskSumFileSize 3500, which is kept raw for the progress check and also
                    // formatted for display.
                    taskSumFileSize += fileItem.size;
                }
                // Receiver tasks always show FileType.compress, whatever the files are.
                FileType fileType = FileType.compress;
                TaskModel.CurrentState = TaskState.Confirming;
                TaskModel.TaskId = currentFileTransferRequestInfo.taskId;
                TaskModel.DeviceName = currentFileTransferRequestInfo.senderDeviceName;
                TaskModel.ReviceFileList = currentFileTransferRequestInfo.fileList;
                TaskModel.FileCount = currentFileTransferRequestInfo.fileList.Count;
                TaskModel.TaskType = TaskType.receiver;
                TaskModel.FileTypeView = fileType;
                TaskModel.SumFileSize = FilePropertyHelper.GetRateString(taskSumFileSize);
                TaskModel.taskSumFileSize = taskSumFileSize;
                TaskModel.IsVisible = true;
                TaskModel.Progress = 0;
                TransferFileInfo firstFile = currentFileTransferRequestInfo.fileList.FirstOrDefault();
                // The first entry's name and extensionName are concatenated as they come.
                TaskModel.FirstFileName = firstFile.name + firstFile.extensionName;
                // Accepts at once instead of waiting for the user, passing the shared model whose
                // TaskId was just set.
                Instance.ReviceTansferHandler(taskModel);
                //自动接受默认
                #endregion
            });
        }
        private void FileTransfer_EventFTProgress(FileTransferProgress info)
        {
            LogHelper.Info($"FileTransfer_EventFTProgress taskid:{info.taskId},progress:{info.progress},transferLength:{info.transferLength},transferRate:{info.transferRate}");
            // Progress is written to the shared TaskModel from the helper's thread, with no task
            // id check.
            var taskModel = TaskModel;
            taskModel.TransferLength = FilePropertyHelper.GetRateString(info.transferLength);
            // The cap applies only when the total is known (greater than 0). With a total of 3500
            // and a reported transferLength of 3600, the displayed length becomes SumFileSize. The
            // progress value is still taken exactly as reported.
            if (info.transferLength > taskModel.taskSumFileSize && taskModel.taskSumFileSize > 0)
            {
                LogHelper.Info($"接收任务的大小异常了 [已经临时修正]：{info.transferLength}/{taskModel.taskSumFileSize}=>{taskModel.TransferLength}/{taskModel.SumFileSize}");
                taskModel.TransferLength = taskModel.SumFileSize;
            }
            taskModel.Progress = info.progress;

            // Every progress event switches the view to progress mode: the rate and the bar become
            // visible, the state text is hidden, and the bar colour is reset to the blue used for
            // new sends.
            taskModel.TransferRateVisibility = Visibility.Visible;
            taskModel.ProgressBarVisibility = Visibility.Visible;
            taskModel.TaskStateVisibility = Visibility.Collapsed;
            taskModel.ProgressBarForeground = "#1A6BFC";
        }
        private void FileTransfer_EventFTError(FileTransferError info)
        {
        }
        #endregion

        public bool TransferInit(string deviceName, int controlPort, int dataPort)
        {
            int ret = 0;
            // Initializes only while no Init has succeeded. After a success, later calls return
            // true without touching the ports or the helper.
            if (isFileTransferInit != 0)
            {
                try
                {
                    this.ControlPort = controlPort;
                    this.DataPort = dataPort;
                    LogHelper.Info("TransferInit in");
                    // Init returns 0 on success. Any other value is logged and reported as false.
                    ret = FileTransferHelper.Instance.Init(DeviceId, deviceName, controlPort, dataPort);
                    if (ret != 0)
                    {
                        LogHelper.Error("文件传输-初始化失败");
                        return false;
                    }
                    LogHelper.Info($"文件传输SDK初始化成功 ret: {ret}");
                    isFileTransferInit = ret;

                    return true;
                }
                catch (Exception ex)
                {
                    LogHelper.Error("文件传输-初始化失败 ：" + ex.Message);
                    return false;
                }
            }
            return true;
        }

        public void SendFile(int transferType, string fileNames, XTDevice device, string id ,bool isshowsendview)
        {
            // Packs the target's IP, command and data ports and name together with the type and
            // the comma list. When the helper is not initialized, the call does nothing.
            SendFileEventModel fileEventModel = new SendFileEventModel { Id = id, Ip = device.ip, controlPort = device.commport, dataPort = device.dataport, DeviceName = device.customizedName, TransferType = transferType, NameList = fileNames };
            if (isFileTransferInit == 0)
            {
                SendFile(fileEventModel, device, isshowsendview);
            }
        }

        public void SendFile(SendFileEventModel model, XTDevice device ,bool isshowsendview)
        {
            // The caller gets no result. Success or failure shows up only on the shared TaskModel,
            // a toast and the log.
            Task.Run(() =>
            {
                try
                {
                    int ret = 0;
                    //创建缓冲区，不然内存会报错
                    byte[] taskId = new byte[514];
                    //taskId 返回任务ID
                    LogHelper.Info($"RequestFileTransfer 发送文件，对方IP:{model.Ip},controlPort:{model.controlPort},dataPort:{model.dataPort}");
                    // The helper returns the task id by ref into the start of the 514-byte buffer,
                    // so the call relies on the array being long enough for the whole id.
                    ret = FileTransferHelper.Instance.RequestFileTransfer(model.Ip, model.controlPort, model.dataPort, model.TransferType, model.NameList, ref taskId[0]);
                    LogHelper.Info("ret-:r" + ret.ToString());
                    if (ret == 0)
                    {
                        //发送文件成功后 开始传输 设置进度
                        string TaskId = Encoding.Unicode.GetString(taskId).Split("\0")[0];
                        // The buffer is read as UTF-16 and cut at the first NUL. For example,
                        // bytes 'A',0,'B',0,0,0 decode to "AB\0" and give "AB".
                        TaskModel.TaskId = TaskId;
                    }
                    else
                    {
                        // A nonzero result marks the shared model InError and shows a toast
                        // through MainViewModel.
                        TaskModel.CurrentState = TaskState.InError;
                        MainViewModel.Instance.SetTostMsg("发送文件失败",false,3);
                        LogHelper.Error($"SDK RequestFileTransfer 执行结果{ret} 与{device.customizedName} {"发送失败"}");
                    }

                }
                catch (Exception ex)
                {
                    LogHelper.Error("SendFile失败" + ex.ToString());
                }
            });
        }

    }
}
