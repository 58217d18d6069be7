/*
 * Outcomes of device registration; Refuse is 0 and so the default.
 */
namespace ValvaTo.Models
{
    public enum DeviceRegisterState
    {
        Refuse = 0,
        Cancel = 1,
        Fail = 2,
        Success = 3,
    }
}
