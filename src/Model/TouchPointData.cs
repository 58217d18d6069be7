using System;
using System.Windows;
using System.Windows.Media;

namespace ValvaTo.Model
{
    /// <summary>
    /// One touch event. Point holds already parsed coordinates.
    /// </summary>
    public class BusinessTouchPointData
    {
        /// <summary>
        /// 手机端API传入的时间 变量time: event_time(事件)事件的传入时的时间 版本20210303
        /// </summary>
        public int Time { get; set; }
        /// <summary>
        /// 变量action: activity_action(行动)以触摸动作 版本20210303 
        /// </summary>
        public BusinessTouchAction Action { get; set; }
        /// <summary>
        /// 变量pointer_count: event_pointer_count(指针计数)指针计数(多点触控大于1) 版本20210303
        /// </summary>
        public int PointCount { get; set; }
        /// <summary>
        /// 解析后的坐标点(从640*383480*800) 版本20210303
        /// </summary>
        public System.Drawing.Point Point { get; set; }
    }
    /// <summary>
    /// One finger, where PointId ranges from 1 to 64. This uses the WPF Point type, not the
    /// System.Drawing one.
    /// </summary>
    public class BusinessTouchPoint
    {
        /// <summary>
        /// 手指序号 变量pointer_id:event_pointer_id(指针编号)手指编号(1-64)
        /// </summary>
        public int PointId { get; set; }
        /// <summary>
        /// 触控点信息
        /// </summary>
        public System.Windows.Point PointInfo { get; set; }
    }
}
