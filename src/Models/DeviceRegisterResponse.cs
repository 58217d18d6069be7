namespace ValvaTo.Models;

/// <summary>
/// Registration reply. state is the DeviceRegisterState enum rather than a bare int.
/// </summary>
public class DeviceRegisterResponse
{
        /// <summary>
        /// 消息命令,如果下一节点是发起者则加1, 否则遵循和发起者的约定， 目前约定[3000-3999]系列和[1000-1999]系列分别由不同的发起方发起
        /// </summary>
        public int cmd { get; set; }
        /// <summary>
        /// 注册设备或者和所发起消息的唯一id
        /// </summary>
        public string dev_id { get; set; }
        /// <summary>
        /// 设备名字用于通知UI
        /// </summary>
        public string dev_name { get; set; }
        /// <summary>
        /// 1 - android 2 - windows 3 - linux 4 - mac
        /// </summary>
        public int os { get; set; }
        /// <summary>
        /// 当前消息采用的发送端和接收端都支持的版本， 确保版本协议一致
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 0-成功 1-失败 -1-无效
        /// </summary>
        public DeviceRegisterState state { get; set; }

        /// <summary>
        /// 重试次数
        /// </summary>
        public int index { get; set; }
}
