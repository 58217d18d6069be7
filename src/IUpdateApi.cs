/*
 * Refit client that posts a JSON string and returns the app update reply as text.
 */
using Refit;
using System.Threading.Tasks;

namespace ValvaTo
{
    [Headers("Content-Type: application/json")]
    public interface IUpdateApi
    {
        [Post("/ota/appUpdate")]
        Task<string> GetAppUpdate([Body] string info);
    }
}
