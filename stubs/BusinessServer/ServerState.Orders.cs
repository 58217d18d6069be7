// Local stand-in of the vendor's web server: membership plans and orders. An order stays unpaid
// until PayOrder is called (the payment's part, done by tests); paying it makes its user a member
// of the plan's category for the plan's days.
namespace BusinessServer
{
    public partial class ServerState
    {
        private const int Pending = 1;
        private const int Cancelled = 2;
        private const int Paid = 3;
        private const int Expired = 5;

        /// <summary>
        /// Minutes an order may wait for its payment.
        /// </summary>
        public int OrderValidity { get; set; } = 5;

        private record Plan(string Category, string MemberId, string MemberType, string Name, int Price, int FavorablePrice, int Days);

        private static readonly Plan[] Plans =
        {
            new Plan("product_pc", "pc-1", "1", "PC月卡", 3000, 1500, 30),
            new Plan("product_pc", "pc-2", "2", "PC季卡", 9000, 4000, 90),
            new Plan("product_pc", "pc-3", "3", "PC年卡", 36000, 12800, 365),
            new Plan("product_tv", "tv-1", "1", "TV月卡", 3000, 1800, 30),
            new Plan("product_tv", "tv-2", "2", "TV季卡", 9000, 4800, 90),
            new Plan("product_tv", "tv-3", "3", "TV年卡", 36000, 15800, 365),
        };

        private class Order
        {
            public string OrderNo;
            public string UserId;
            public Plan Plan;
            public int Payment;
            public int State = Pending;
            public DateTime Created = DateTime.Now;
            public DateTime? PayTime;
        }

        private readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();

        public Answer MemberProducts()
        {
            return Answer.Ok(Plans.GroupBy(p => p.Category).Select(g => new
            {
                productCategory = g.Key,
                productCategoryName = g.Key == "product_tv" ? "TV会员" : "PC会员",
                productDesc = g.Key == "product_tv" ? "电视投屏会员" : "电脑投屏会员",
                products = g.Select(p => new
                {
                    memberId = p.MemberId,
                    memberType = p.MemberType,
                    memberTypeName = p.Name,
                    price = p.Price,
                    favorablePrice = p.FavorablePrice,
                    validity = p.Days,
                    benefit = "",
                    isRecommend = p.MemberType == "3" ? "1" : "0",
                    recommendLabel = p.MemberType == "3" ? "推荐" : "",
                }),
            }));
        }

        public Answer CreateOrder(string userId, string memberId, int payment)
        {
            lock (sync)
            {
                if (userId == null || !users.ContainsKey(userId))
                {
                    return Answer.Fail(Unauthorized, "用户不存在");
                }
                var plan = Plans.FirstOrDefault(p => p.MemberId == memberId);
                if (plan == null)
                {
                    return Answer.Fail(NotFound, "套餐不存在");
                }
                var order = new Order { OrderNo = NewId(), UserId = userId, Plan = plan, Payment = payment };
                orders[order.OrderNo] = order;
                return Answer.Ok(new { orderNo = order.OrderNo, wechatMpPay = PayText(order), validity = OrderValidity, memberId, payment });
            }
        }

        private static string PayText(Order order) => $"valvato://pay?orderNo={order.OrderNo}&payment={order.Payment}";

        /// <summary>
        /// The order as it stands; a pending order past its validity has expired.
        /// </summary>
        private Order Find(string orderNo)
        {
            if (orderNo == null || !orders.TryGetValue(orderNo, out var order))
            {
                return null;
            }
            if (order.State == Pending && (DateTime.Now - order.Created).TotalMinutes > OrderValidity)
            {
                order.State = Expired;
            }
            return order;
        }

        private static object Dto(Order order) => new { orderNo = order.OrderNo, memberId = order.Plan.MemberId, payment = order.Payment, userId = order.UserId, paymentInfo = PayText(order) };

        public Answer OrderDetail(string orderNo)
        {
            lock (sync)
            {
                var order = Find(orderNo);
                return order == null ? Answer.Fail(NotFound, "订单不存在") : Answer.Ok(Dto(order));
            }
        }

        public Answer PayInfo(string orderNo)
        {
            lock (sync)
            {
                var order = Find(orderNo);
                return order == null ? Answer.Fail(NotFound, "订单不存在") : Answer.Ok(new { orderNo, paymentInfo = PayText(order) });
            }
        }

        public Answer PaymentResult(string orderNo)
        {
            lock (sync)
            {
                var order = Find(orderNo);
                if (order == null)
                {
                    return Answer.Fail(NotFound, "订单不存在");
                }
                return Answer.Ok(new
                {
                    orderNo,
                    orderState = order.State,
                    goodsName = order.Plan.Name,
                    goodsCount = 1,
                    goodsPrice = order.Plan.Price,
                    orderPrice = order.Plan.FavorablePrice,
                    payment = order.Payment,
                    memberId = order.Plan.MemberId,
                    userId = order.UserId,
                    payTime = order.PayTime?.ToString("yyyy-MM-dd HH:mm:ss"),
                });
            }
        }

        public Answer CancelOrder(string orderNo)
        {
            lock (sync)
            {
                var order = Find(orderNo);
                if (order == null)
                {
                    return Answer.Fail(NotFound, "订单不存在");
                }
                if (order.State == Pending)
                {
                    order.State = Cancelled;
                }
                return Answer.Ok(Dto(order));
            }
        }

        /// <summary>
        /// The payment's part: the order is paid, and its user a member of the plan's category
        /// for the plan's days more. False when the order can no longer be paid.
        /// </summary>
        public bool PayOrder(string orderNo)
        {
            lock (sync)
            {
                var order = Find(orderNo);
                if (order == null || order.State != Pending)
                {
                    return false;
                }
                order.State = Paid;
                order.PayTime = DateTime.Now;
                var memberships = users[order.UserId].Memberships;
                var from = memberships.TryGetValue(order.Plan.Category, out var until) && until >= DateTime.Today ? until : DateTime.Today;
                memberships[order.Plan.Category] = from.AddDays(order.Plan.Days);
                return true;
            }
        }
    }
}
