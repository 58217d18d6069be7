using Newtonsoft.Json;

namespace ValvaTo.Model
{
    /// <summary>
    /// 创建订单
    /// </summary>
    public class OrderDto
    {
        /// <summary>
        /// 会员Id
        /// </summary>
        public string memberId { get; set; }

        /// <summary>
        /// 用户Id 线上才有传固定值
        /// </summary>
        public string evritraUserId { get; set; }

        /// <summary>
        /// 用户token 线上才有传固定值
        /// </summary>
        public string evritraUserToken { get; set; }

        /// <summary>
        /// AppId
        /// </summary>
        public string evritraAppId { get; set; }

        /// <summary>
        /// 付费类型（微信：5；支付宝：8）
        /// </summary>
        public int payment { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNo { get; set; }

        /// <summary>
        /// 会员类型（年会员：1，月会员：2，季会员：3，周会员：4，天会员：5）
        /// </summary>
        public string paymentInfo { get; set; }
        /// <summary>
        /// 有效时间（周会员传7，月会员传30，年会员传365，天会员传1）
        /// </summary>
        public int validity { get; set; } = 5;
        /// <summary>
        /// 用户Id
        ///private UI差分传值；试用默认传192；不可以为空，不然订单lepay_order表中l_user_id为空则不能判断不下单进入试用流程
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// 用户Token
        /// private UI差分传值；不需要token，试用默认传为空串；不可以为空，不然订单lepay_order表中l_user_id为空则不能判断不下单进入试用流程，		
        /// </summary>
        public string userToken { get; set; }

        /// <summary>
        /// 微信公众号返回
        /// </summary>
        public string wechatMpPay { get; set; }

        /// <summary>
        /// 下单渠道，固定传值
        /// </summary>
        public PayChannel payChannel { get; set; } = PayChannel.galrora;
    }
}
