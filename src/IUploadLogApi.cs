/*
 * Refit client that uploads a file together with device details as one multipart form post and
 * returns the raw reply text.
 */
using Refit;
using System.Threading.Tasks;

namespace ValvaTo
{
    [Headers("multipart/form-data")]
    public interface IUploadLogApi
    {
        /// <summary>
        /// The boundary string must not occur inside any part's content, or the receiver splits the
        /// body at that point.
        /// </summary>
        [Multipart("----MyGreatBoundary")]
        [Post("/file/upload")]
        Task<string> Upload([AliasAs("deviceId")] string deviceId,
            [AliasAs("customOS")] string customOS,
            [AliasAs("customOSVersion")] string customOSVersion,
            [AliasAs("type")] int type,
            [AliasAs("file")] ByteArrayPart file,
            [AliasAs("description")] string description,
            [AliasAs("deviceManufactor")] string deviceManufactor,
            [AliasAs("deviceModel")] string deviceModel);
    }
}
