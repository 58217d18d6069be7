/*
 * Request and response bodies for a QR-code login and its verification step, matched to each other
 * by the code id. Property names are lower camel case, so default JSON serialization uses them as
 * field names unchanged.
 */
namespace ValvaTo.Model.Account
{
    public class LoginReqDto
    {
        public string deviceMac { get; set; }
        public string deviceName { get; set; }
        public int deviceType { get; set; }
        public string ip { get; set; }
        public int port { get; set; }
    }

    public class LoginResDto
    {
        public string qrCodeId { get; set; }
        public string qrcodeContent { get; set; }
        public int validity { get; set; }
    }

    public class QRCodeVerifyReqDto
    {
        public string qrcodeId { get; set; }
    }

    public class QRCodeVerifyResDto
    {
        public string qrcodeId { get; set; }
        public QRCodeVerifyState state { get; set; }

        // SUCCESS for below

        public string userToken { get; set; }
        public string wechatOpenId { get; set; }
        /// <summary>
        /// phone is typed object, so whatever JSON value arrives is kept without conversion.
        /// </summary>
        public object phone { get; set; }
        public string alias { get; set; }
        public string avatar { get; set; }
        public string wechatUserId { get; set; }
        public string userName { get; set; }
        public string userId { get; set; }
    }
}
