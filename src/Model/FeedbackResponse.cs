using Newtonsoft.Json;

namespace ValvaTo.Model
{
    /// <summary>
    /// 反馈意见响应信息
    /// </summary>
    public class FeedbackResponse
    {
    }
}
