namespace ValvaTo.Model.BluetoothSocket
{
    /// <summary>
    /// 来自手机端的P2P投送响应结果
    /// </summary>
    public class BleSocketP2PConnectResponse : BLESocketBaseModel
    {
        /// <summary>
        /// This private string state hides the inherited int state from code using this type;
        /// base.state remains.
        /// </summary>
        private new string state { get; set; }

        /// <summary>
        /// 手机端的IP
        /// </summary>
        public new string ip { get; set; }

        /// <summary>
        /// 手机端的IP
        /// </summary>
        public string phoneip { get; set; }

        /// <summary>
        /// 投送端口
        /// </summary>
        public int port { get; set; }
    }
}
