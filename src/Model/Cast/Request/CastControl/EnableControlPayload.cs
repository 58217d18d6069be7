/*
 * Adds the requested control mode to the shared response payload fields.
 */
namespace ValvaTo.Model.Cast.Request.CastControl
{
    public class EnableControlPayload: OECastBaseResponsePayload
    {
        public OECastControlMode controlMode { get; set; }
    }
}
