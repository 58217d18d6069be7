/*
 * Refit client for the order lifecycle: create, query details, pay, fetch the payment result and
 * cancel. Each method posts a prebuilt JSON string and returns the raw reply text.
 */
using Refit;
using System.Threading.Tasks;

namespace ValvaTo
{
    [Headers("Content-Type: application/json")]
    public interface IOrderApi
    {
        [Post("/order/create")]
        Task<string> CreateOrder([Body] string memberInfo);

        [Post("/order/orderDetail")]
        Task<string> QueryOrderDetail([Body] string orderInfo);

        [Post("/order/pay")]
        Task<string> OrderPay([Body] string orderInfo);

        [Post("/order/paymentResult")]
        Task<string> GetPaymentResult([Body] string orderInfo);

        [Post("/order/cancel")]
        Task<string> OrderCancel([Body] string orderInfo);
    }
}
