/*
 * Declares a Refit client for login, registration, membership and logout endpoints, with Refit
 * supplying the implementation. Every method POSTs a prebuilt string body under a JSON content
 * type and returns the raw response text. Serializing requests and parsing replies are therefore
 * the caller's job. A non-success status surfaces as an exception from the awaited task.
 */
using ValvaTo.Model;
using Refit;
using System.Threading.Tasks;

namespace ValvaTo
{
    [Headers("Content-Type: application/json")]
    public interface IAccountApi
    {
        [Post("/login/qrcode/generate")]
        Task<string> LoingByQRCode([Body] string loginDto);

        [Post("/login/qrcode/verify")]
        Task<string> QRCodeVerify([Body] string verifyDto);

        [Post("/user/registration")]
        Task<string> Register([Body] string registerDto);

        [Post("/user/queryMemberInfo")]
        Task<string> QueryMemberInfo([Body] string info);

        [Post("/user/member/info")]
        [Headers("Authorization:")]
        Task<string> MemberInfo([Body] string info);

        [Post("/user/updateMemberInfo")]
        Task<string> UpdateMemberInfo([Body] string accountDto);

        [Post("/user/member/queryMemberTypes")]
        Task<string> QueryMemberTypes([Body] string info);

        [Post("/member/products")]
        [Headers("Authorization:")]
        Task<string> MemberProducts([Body] string info);

        [Post("/login/logout")]
        Task<string> Logout([Body] string info);
    }
}
