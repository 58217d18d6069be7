namespace ValvaTo.Model.Order
{
    /// <summary>
    /// 订单支付
    /// </summary>
    public class OrderPayRequestDto
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNo { get; set; }
    }
}
