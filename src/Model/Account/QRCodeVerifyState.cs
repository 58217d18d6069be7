/*
 * Progress of a QR-code login; NotLogin is 0, the default.
 */
namespace ValvaTo.Model.Account
{
    public enum QRCodeVerifyState
    {
        NotLogin = 0,
        LogingIn = 1,
        LoginSuccess = 2,
        LoginFailure = 3,
        QRCodeExpired = 4,
    }
}
