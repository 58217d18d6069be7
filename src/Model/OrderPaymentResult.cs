using Newtonsoft.Json;

namespace ValvaTo.Model
{
    /// <summary>
    /// 订单支付结果
    /// </summary>
    public class OrderPaymentResult
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string goodsName { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public int goodsCount { get; set; }
        /// <summary>
        /// 会员Id
        /// </summary>
        public string memberId { get; set; }

        /// <summary>
        /// 商品单价
        /// </summary>
        public int goodsPrice { get; set; }

        /// <summary>
        /// 支付类型 5微信 8支付宝 0会员权益免费
        /// </summary>
        public int payment { get; set; }

        /// <summary>
        /// 订单状态 1未支付 2已支付 3已退款 9取消 订单状态
        /// </summary>
        public int orderState { get; set; }

        /// <summary>
        /// 订单总金额
        /// </summary>
        public int orderPrice { get; set; }

        /// <summary>
        /// 该订单用户ID
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// 用户昵称
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// 下单时间
        /// </summary>
        public string orderCreateTime { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public string orderUpdateTime { get; set; }

        /// <summary>
        /// 支付时间
        /// </summary>
        public string payTime { get; set; }

        /// <summary>
        /// 备注 商品备注
        /// </summary>
        public string goodRemark { get; set; }
    }
}
