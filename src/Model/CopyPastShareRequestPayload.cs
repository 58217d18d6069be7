/*
 * Request body for sharing clipboard content, holding the content string and the name of the
 * algorithm that governs how it is read.
 */
namespace ValvaTo.Model
{
    public class CopyPastShareRequestPayload
    {
        /// <summary>
        /// clipboard类型，消息体里填单个文件的绝对路径|文本格式base64编码|图片格式base64编码 区分文件传输
        /// </summary>
        public string clipboardData { get; set; }
        /// <summary>
        /// 加密算法encryptionAlgo，决定encryptedData加密数据如何获取
        /// </summary>
        public string encryptionAlgo { get; set; }
    }
}
