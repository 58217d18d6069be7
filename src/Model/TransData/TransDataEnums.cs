/*
 * Playback and screen states; ScreenState starts at 1, so 0 names no member.
 */
namespace ValvaTo.Model.TransData
{
    public enum PlayState
    {
        StopPlay = 0,
        StartPlay = 1,
    }

    public enum ScreenState
    {
        AppFont = 1,
        AppBack = 2,
        OffScreen = 3,
        OnScreen = 4,
        Lock = 5,
        Unlock = 6,
    }
}
