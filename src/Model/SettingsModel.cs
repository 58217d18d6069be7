/*
 * Holds user settings and session values as one NotifyObject; only IsRememberLogin,
 * FilesTransferPath and IsMember call RaisePropertyChanged when set, while the token, user id,
 * user name and the auto-properties are set silently.
 */
using Newtonsoft.Json;
using ValvaTo.Enums;
using System;

namespace ValvaTo.Model
{
    public class SettingsModel : NotifyObject
    {
        /// <summary>
        /// FilesTransferPath starts null; nothing here supplies a default folder.
        /// </summary>
        private string _filesTransferPath;
        private int _isMember;
        /// <summary>
        /// Starts false, so remembered login is off until set.
        /// </summary>
        private bool _isRememberLogin = false;
        private string m_UserToken;
        private string userId;
        private string userName;

        public bool IsRememberLogin
        {
            get { return _isRememberLogin; }
            // The name string must match the property name exactly or listeners see a different
            // property; the change is announced even when the value is unchanged.
            set { _isRememberLogin = value; RaisePropertyChanged("IsRememberLogin"); }
        }

        /// <summary>
        /// 文件保存目录
        /// </summary>
        public string FilesTransferPath
        {
            get { return _filesTransferPath; }
            set { _filesTransferPath = value; RaisePropertyChanged("FilesTransferPath"); }
        }

        /// <summary>
        /// 是否为会员，1为会员
        /// </summary>
        public int IsMember
        {
            get { return _isMember; }
            // No range check: any int is stored and announced.
            set { _isMember = value; RaisePropertyChanged("IsMember"); }
        }

        public string UserToken 
        {
            get { return m_UserToken; }
            set { m_UserToken = value; }
        }

        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// 提示用来自那个账号登录
        /// </summary>
        public LoginType LoginType { get; set; } = LoginType.EVRITRA;

        /// <summary>
        /// 上次获取更新数据的时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 投屏码
        /// </summary>
        public string SSID { get; set; }

        /// <summary>
        /// 投屏码密码
        /// </summary>
        public string SSIDPassword { get; set; }
        /// <summary>
        /// 是否提示更新
        /// </summary>
        public int IsUpdateTip { get; set; } = 1;

        /// <summary>
        /// 版本标识 每次互踢时加一
        /// </summary>
        public int Version { get; set; } = 0;
    }
}
