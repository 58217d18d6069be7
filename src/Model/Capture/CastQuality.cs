using ValvaTo.Enums;

namespace ValvaTo.Model.Capture
{
    /// <summary>
    /// 默认投屏视频质量
    /// </summary>
    public class CastQuality:NotifyObject
    {
        /// <summary>
        /// 清晰度
        /// </summary>
        public CaptureQuality CaptureQuality { get; set; }
        /// <summary>
        /// 选中状态
        /// </summary>
        private bool m_IsSelected;
        /// <summary>
        /// 选中状态
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            // Notifies on every assignment, equal value or not, so bindings refresh on each set.
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// TIP
        /// </summary>
        private string m_Content;
        /// <summary>
        /// TIP
        /// </summary>
        public string Content
        {
            get { return m_Content; }
            // The string must match the property name, or bound views miss the update.
            set { m_Content = value; RaisePropertyChanged("Content"); }
        }

       
    }
}
