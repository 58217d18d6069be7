namespace ValvaTo.Models
{
    /// <summary>
    /// Carries only the command and the disconnect result.
    /// </summary>
    public class DisconnectRequest
    {
        /**
         * 消息命令,如果下一节点是发起者则加1, 否则遵循和发起者的约定， 目前约定[3000-3999]系列和[1000-1999]系列分别由不同的发起方发起
         */
        public int cmd { get; set; }

        /**
         * 断开结果 // 0-成功 1-失败 -1-无效
         */
        public int state { get; set; }
    }
}
