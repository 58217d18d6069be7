/*
 * Response body for a log upload, holding the returned log url.
 */
namespace ValvaTo.Model
{
    public class UploadLogResponse
    {
        /// <summary>
        /// 日志地址
        /// </summary>
        public string url { get; set; }
    }
}
