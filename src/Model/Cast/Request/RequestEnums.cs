/*
 * Enumerates capture modes, codecs, disconnect reasons and start or stop actions for cast
 * requests.
 */
namespace ValvaTo.Model.Cast.Request
{
    public enum AudioCaptureMode
    {
        None = 0,
        Bluetooth = 1,
        App = 2,
        AirPlay = 3,
    }

    public enum AudioCodec
    {
        AAC = 0,
        MP3 = 1,
        WAV = 2,
        FLAC = 3,
        Opus = 4,
    }

    public enum DisconnectReason
    {
        Disconnect = 0,
        VersionNotMatch = 1,
        AlreadyCancel = 2,
    }

    public enum MirrorCastType
    {
        StopMirrorCast = 0,
        StartMirrorCast = 1,
        CallMirrorCast = 2,
    }

    public enum TrafficMonitorActionType
    {
        Begin = 0,
        End = 1,
    }

    /// <summary>
    /// VideoCaptureMode and VideoCodec start at 1, unlike the audio enums, so a zero value is none
    /// of their members.
    /// </summary>
    public enum VideoCaptureMode
    {
        App = 1,
        AirPlay = 2,
    }

    public enum VideoCodec
    {
        H264 = 1,
        H265 = 2,
    }
}
