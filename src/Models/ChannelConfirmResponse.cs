using System;

namespace ValvaTo.Models
{
    /// <summary>
    /// Reply to channel setup. The meanings of connect_method and connect_type are swapped relative
    /// to ChannelConfirmRequest, so map each one by its own comment.
    /// </summary>
    public class ChannelConfirmResponse
    {
        
		/**
         * 传输方式  0-未知方式  1-p2p  3-p2p4(Miracast)  5-有线(AOA/USB)  
         */
        public int connect_method { get; set; }

		/**
         * 连接方式  0-未知方式  1-WiFi(UDP,TCP)  2-蓝牙(RFCOMM) 3-5G 4-ZigBee 5-USB(USB Host Powered Type)
         */
		public int connect_type { get; set; }

		/**
         * 设备名字用于通知UI
         */
		public string dev_name { get; set; }

		/// <summary>
		/// Device type code, same values as dev_type in the request.
		/// </summary>
		public int dev_type { get; set; }

		/**
         * 是否已经配对过0-未配对过1-配对过
         */
		public int ispair { get; set; }

		/**
         * 发送端mac
         */
		public string mac { get; set; }

        /**
         * 网络状态 0-有线网络(public int etherner)  1-无线网络(wifi) 2-无线广域网(Radio) 3-近场通讯(nfc) 4-无网络
         */
        public int netstate { get; set; }

    	/// <summary>
    	/// The fields below mirror the common message header.
    	/// </summary>
    	public int cmd { get; set; }

		public string dev_id { get; set; }

		public string dev_mac { get; set; }

		/// <summary>
		/// Separate from dev_name. Both may arrive, so read the one the peer fills.
		/// </summary>
		public string deviceName { get; set; }

		public int os { get; set; }

		public int state { get; set; }

		public string taskId { get; set; }

		public int version { get; set; }
    }
}
