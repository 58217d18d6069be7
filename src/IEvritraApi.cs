/*
 * Refit client for one ad endpoint that posts a JSON string and returns raw text.
 */
using Refit;
using System.Threading.Tasks;

namespace ValvaTo
{
    [Headers("Content-Type: application/json")]
    public interface IEvritraApi
    {
        [Post("/ssp/getad")]
        Task<string> GetAd([Body] string info);
    }
}
