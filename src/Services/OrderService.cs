using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ValvaTo.Helper;
using ValvaTo.Model;

namespace ValvaTo.Services
{
    /// <summary>
    /// Buying membership: the plans, the order, its pay code and the wait for its payment.
    /// </summary>
    public class OrderService
    {
        public static OrderService Instance { get; } = new OrderService();

        private const int PayCodeSize = 312;

        public Task<WebApiBizResult<List<MemberProduct>>> GetMemberProduct(AccountDto account)
        {
            return WebApiHelper.Instance.MemberProducts(account);
        }

        public Task<WebApiBizResult<OrderDto>> CreateOrder(OrderDto order)
        {
            return WebApiHelper.Instance.CreateOrder(order);
        }

        public Task<OrderDto> QueryOrder(OrderDto order)
        {
            return WebApiHelper.Instance.QueryOrderDetail(order);
        }

        public Task CancelOrder(OrderDto order)
        {
            return WebApiHelper.Instance.OrderCancel(order);
        }

        /// <summary>
        /// The QR code of a pay text, for the phone to scan.
        /// </summary>
        public BitmapImage BuildPayCode(string payText)
        {
            if (string.IsNullOrWhiteSpace(payText))
            {
                return null;
            }
            using var bitmap = QRCoderHelper.CreateQRCode(payText, PayCodeSize, PayCodeSize, null);
            return QRCoderHelper.BitmapToImageSource(bitmap);
        }

        /// <summary>
        /// Asks the server to pay the order and gives the QR code of its pay text; null when the
        /// server gives none.
        /// </summary>
        public async Task<BitmapImage> BuildPayCode(OrderDto order)
        {
            try
            {
                var payOrder = await WebApiHelper.Instance.OrderPay(order);
                return BuildPayCode(payOrder?.paymentInfo);
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取支付二维码失败：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Polls the order's payment once a second until it is paid, cancelled, failed or expired,
        /// or until the order's validity (minutes) runs out, which counts as expired. Progress
        /// reports the share of the validity spent, in percent.
        /// </summary>
        public async Task<(PayState state, string msg)> PaymentInProgress(OrderDto order, IProgress<int> progress, CancellationToken cancellationToken)
        {
            var validity = TimeSpan.FromMinutes(order.validity);
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < validity)
            {
                try
                {
                    var result = await WebApiHelper.Instance.GetPaymentResult(order);
                    if (result.Success && result.Data != null)
                    {
                        var state = (PayState)result.Data.orderState;
                        if (state != PayState.Wait && state != PayState.InProgress)
                        {
                            return (state, result.Message);
                        }
                    }
                }
                catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
                {
                    LogHelper.Error("查询支付结果失败：" + ex.Message);
                }
                progress?.Report((int)(watch.Elapsed / validity * 100));
                await Task.Delay(1000, cancellationToken);
            }
            return (PayState.Expire, "订单已过期");
        }
    }
}
