using ValvaTo.Services;

namespace ValvaTo.Model.Cast.Response.Error
{
    /// <summary>
    /// Codes of a failed CastResult that the device side sets.
    /// </summary>
    public static class ErrorCode
    {
        public const int ClientConnectCancel = CastResultCode.Common_Cancel;
    }
}
