namespace ValvaTo.Model.Cast.Request.CastControl
{
    /// <summary>
    /// Starts at 1, so 0 is not a valid mode.
    /// </summary>
    public enum OECastControlMode
    {
        System = 1,
        BleTouch = 2,
        BleMouse = 3,
    }

    public enum ScreenCalibrationState
    {
        Fail = 0,
        Success = 1,
        Cancel = 2,
    }
}
