namespace ValvaTo.Models
{
    /// <summary>
    /// Channel setup request. Unlike BaseSysModel, version here is an int. connect_type and
    /// connect_method take the codes listed on each field.
    /// </summary>
    public class ChannelConfirmRequest
    {
        /**
         * 消息命令,如果下一节点是发起者则加1, 否则遵循和发起者的约定， 目前约定[3000-3999]系列和[1000-1999]系列分别由不同的发起方发起
         */
        public int cmd { get; set; }

        /**
         * 注册设备或者和所发起消息的唯一id
         */
        public string dev_id { get; set; }

        /**
         * 设备名字用于通知UI
         */
        public string dev_name { get; set; }

        /**
         * 1 - android 2 - windows 3 - linux 4 - mac
         */
        public int os { get; set; }

        /**
         * 设备类型 0 - PC 1 - TV 2 - Projector 3 - phone 4 - tablet
         */
        public int dev_type { get; set; }

        /**
         * 当前消息采用的发送端和接收端都支持的版本， 确保版本协议一致
         */
        public int version { get; set; }

        /**
         * 0-成功 1-失败 -1-无效
         */
        public int state { get; set; }

        /**
         * 设备mac
         */
        public string dev_mac { get; set; }

        /**
         * 传播方式  0-未知方式  1-点对点(p2p) 3-端对端(p3p)(Miracast)  5-有线连接(AOA/USB)  
         */
        public int connect_type { get; set; }

        /**
         * 连接方式  0-未知方式  1-WiFi(UDP,TCP)  2-蓝牙(RFCOMM) 5-USB 有线连接 6-全局代理(adb reverse/AOA)  7-图传连接(MJPEG)
         */
        public int connect_method { get; set; }
        /// <summary>
        /// Task id that ties this message to its cast task.
        /// </summary>
        public string taskId { get; set; }
    }
}
