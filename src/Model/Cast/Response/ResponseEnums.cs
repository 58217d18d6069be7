/*
 * Pairing check, control permission and control outcome codes; only CheckBtPaireState uses 0.
 */
namespace ValvaTo.Model.Cast.Response
{
    public enum CheckBtPaireState
    {
        IsPaired = 0,
        NotPaired = 1,
    }

    public enum ControlResult
    {
        Allow = 1,
        Refuse = 2,
    }

    public enum ControlState
    {
        Success = 1,
        Fail = 2,
    }
}
