/*
 * Request giving a device's identity, OS code, target IP and three ports for audio-video, file
 * transfer and input-device traffic. PrepareCastRequest repeats these ports with extra MAC and
 * state fields, while this one has no state.
 */
namespace ValvaTo.Models
{
    public class BusinessPortRequest
    {
        /**
         * 注册设备或者和所发起消息的唯一id
         */
        public string dev_id { get; set; }

        /**
         * 1 - android 2 - windows 3 - linux 4 - mac
         */
        public int os { get; set; }

        /**
         * 音视频端口
         */
        public int port1 { get; set; }

        /**
         * human interface设备输出/输入端口
         */
        public int port3 { get; set; }

        /**
         * 消息命令,如果下一节点是发起者则加1, 否则遵循和发起者的约定， 目前约定[3000-3999]系列和[1000-1999]系列分别由不同的发起方发起
         */
        public int cmd { get; set; }

        /**
         * 媒体文件传输端口
         */
        public int port2 { get; set; }

        /**
         * 目的端点IP地址
         */
        public string ip { get; set; }
    }
}
