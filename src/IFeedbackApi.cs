/*
 * Refit client that posts a prebuilt JSON string to the feedback endpoint and returns the raw
 * reply.
 */
using Refit;
using System.Threading.Tasks;

namespace ValvaTo
{
    /// <summary>
    /// 反馈
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface IFeedbackApi
    {
        [Post("/device/feedback")]
        Task<string> Feedback([Body] string info);
    }
}
