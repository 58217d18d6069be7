/*
 * Cast control modes are numbered from 1, so default(OECastControlMode) matches no member.
 */
namespace ValvaTo.Model.Cast.Request.CastControl
{
    public enum OECastControlMode
    {
        System = 1,
        BleTouch = 2,
        BleMouse = 3,
    }
}
