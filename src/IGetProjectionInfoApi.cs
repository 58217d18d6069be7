/*
 * Refit client that posts a JSON string to fetch projection info and returns raw response text.
 */
using Refit;
using System.Threading.Tasks;

namespace ValvaTo
{
    [Headers("Content-Type: application/json")]
    public interface IGetProjectionInfoApi
    {
        [Post("/device/getProjectionInfo")]
        Task<string> GetProjectionInfo([Body] string info);
    }
}
