/*
 * Refit client for two ad endpoints, each posting a prebuilt JSON string and returning the raw
 * reply text.
 */
using Refit;
using System.Threading.Tasks;

namespace ValvaTo
{
    [Headers("Content-Type: application/json")]
    public interface IAdvertisingApi
    {
        [Post("/advertisingController/getAdvertisingInfo")]
        Task<string> GetAdvertisingInfo([Body] string slot_type);

        [Post("/ad/list")]
        Task<string> GetAdList([Body] string info);
    }
}
