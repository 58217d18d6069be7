/*
 * Carries the outcome of a version check: the state reached and the update info, with IsForce and
 * isUpdate both false when UpdateInfo is null and otherwise true only when its isForce or
 * updatesAvailable field equals 1.
 */
using ValvaTo.Services;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 版本更新事件通知
    /// </summary>
    public class UpdateEventHandle
    {
        /// <summary>
        /// 升级信息
        /// </summary>
        /// <remarks>
        /// 为空表示升级失败
        /// </remarks>
        public VersionUpdateInfo UpdateInfo { get; set; }

        /// <summary>
        /// 是否强制更新
        /// </summary>
        public bool IsForce => UpdateInfo != null && UpdateInfo.isForce == 1;

        /// <summary>
        /// 是否更新
        /// </summary>
        public bool isUpdate => this.UpdateInfo?.updatesAvailable == 1;

        /// <summary>
        /// 检测结果返回
        /// </summary>
        public UpdateCheckState UpdateCheckState { get; set; }

        public string Msg
        {
            get
            {
                switch (this.UpdateCheckState)
                {
                    case UpdateCheckState.None:
                        // A side effect of reading Msg: each read in the None state calls this
                        // service again; unmatched states return an empty string, and both update
                        // states share one text.
                        LudpService.Instance.ActionUP1000();
                        return "当前已是最新版本";
                    case UpdateCheckState.NetworkError:
                        return "无法连接网络，请检查网络连接";
                    case UpdateCheckState.ServiceError:
                        return "无法连接更新服务";
                    case UpdateCheckState.ForceUpdate:
                        return "发现新版本";
                    case UpdateCheckState.Update:
                        return "发现新版本";
                    default:
                        return "";
                }
            }
        }
    }
}
