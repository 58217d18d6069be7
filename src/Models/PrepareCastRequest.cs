/*
 * Internal request to prepare casting, giving the endpoint's identity, address, three ports and a
 * readiness state. PrepareCastResponse keeps only cmd and state, so the endpoint details travel in
 * this direction alone; state uses the same 0/1/2 codes as DeviceRegistRequest.
 */
namespace ValvaTo.Models
{
    class PrepareCastRequest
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
         * 端点IP地址
         */
        public string ip { get; set; }

        /**
         * 端点mac地址
         */
        public string mac { get; set; }

        /**
         * 1 - android 2 - windows 3 - linux 4 - mac
         */
        public int os { get; set; }

        /**
         * 端点输出音视频端口
         */
        public int port1 { get; set; }

        /**
         * 端点媒体文件传输端口
         */
        public int port2 { get; set; }

        /**
         * 端点human interface设备输入/输出端口
         */
        public int port3 { get; set; }

        /**
         * 状态：请求准备投屏（0-OK 1-FAIL 2-BUSY）
         */
        public int state { get; set; }
    }
}
