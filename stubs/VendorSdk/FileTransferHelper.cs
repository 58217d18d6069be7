// Stand-in for the vendor's file-transfer SDK (its native DLL is not named in the source): no
// peer is reachable here, so every transfer it is asked for ends, through its own error and
// state events, as one that no peer answered.
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using ValvaTo.Helper.Utils;

namespace ValvaTo
{
    public class FileTransferHelper
    {
        public static FileTransferHelper Instance { get; } = new FileTransferHelper();

        /// <summary>
        /// The size the callers give the buffer that takes a new task's id.
        /// </summary>
        private const int TaskIdBufferSize = 514;

        public event Action<int, string> eventFTLog;

        public event Action<FileTransferRequestInfo> eventFTRequest;

        public event Action<FileTransferState> eventFTState;

        public event Action<FileTransferError> eventFTError;

        public event Action<FileTransferProgress> eventFTProgress;

        public int Init(string deviceId, string deviceName, int controlPort, int dataPort)
        {
            eventFTLog?.Invoke(0, $"init {deviceName} {controlPort}/{dataPort}");
            return 0;
        }

        /// <summary>
        /// Writes the new task's id, UTF-16 and ended by a 0, into the buffer that taskId starts,
        /// then reports that the peer did not answer.
        /// </summary>
        public int RequestFileTransfer(string ip, string controlPort, string dataPort, int transferType, string nameList, ref byte taskId)
        {
            string id = Utility.GuidTo16String();
            byte[] bytes = Encoding.Unicode.GetBytes(id + "\0");
            for (int i = 0; i < bytes.Length && i < TaskIdBufferSize; i++)
            {
                Unsafe.Add(ref taskId, i) = bytes[i];
            }
            ReportNoPeer(id, TaskType.sender);
            return 0;
        }

        public int ReTask(string taskId, string ip)
        {
            ReportNoPeer(taskId, TaskType.sender);
            return 0;
        }

        /// <summary>
        /// No request ever arrives here, so there is no task to answer.
        /// </summary>
        public int FileTransferResponse(string taskId, int type, string savePath, int overwrite)
        {
            return (int)ErrorCode.Error;
        }

        public int CancelFileTransfer(string taskId, string reason)
        {
            Task.Run(() => eventFTState?.Invoke(new FileTransferState { taskId = taskId, stat = TaskState.TransferCancel, errorCode = ErrorCode.NoError }));
            return 0;
        }

        private void ReportNoPeer(string taskId, TaskType type)
        {
            Task.Run(() =>
            {
                eventFTError?.Invoke(new FileTransferError { taskId = taskId, errorCode = (int)ErrorCode.NetworkError, type = 2 });
                eventFTState?.Invoke(new FileTransferState { taskId = taskId, stat = TaskState.InError, errorCode = ErrorCode.NetworkError, type = type });
            });
        }
    }
}
