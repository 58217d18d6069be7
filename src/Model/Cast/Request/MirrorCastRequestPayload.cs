using System.Net.Security;

namespace ValvaTo.Model.Cast.Request
{
    /// <summary>
    /// Video encoding parameters. encodeWidth and encodeHeight default to 0, which means no
    /// explicit size. Per the field notes, a value that is given must not exceed the current one.
    /// videoSize and videoFps both use 0 for the best setting and 3 for the lowest, so a larger
    /// number means lower quality or frame rate. bitrate is limited to the range 0 to 100.
    /// </summary>
    public class VideoConfig
    {
        /// <summary>
        /// 编码高度 (默认值) 0：以 height 整型为准传入值不大于当前值
        /// </summary>
        public int encodeHeight { get; set; } = 0;

        /// <summary>
        /// 编码宽度 (默认值) 0：以 height 整型为准传入值不大于当前值
        /// </summary>
        public int encodeWidth { get; set; } = 0;

        /// <summary>
        /// 视频编解码格式 0：H265 1：H264
        /// </summary>
        public VideoCodec videoCodec { get; set; }

        /// <summary>
        /// 视频质量 0：最高质量 1：高 2：中 3：低
        /// </summary>
        public int videoSize { get; set; }

        /// <summary>
        /// 视频帧率 0：最大帧率 1：高 2：中 3：低
        /// </summary>
        public int videoFps { get; set; }

        /// <summary>
        /// 视频偏移量 范围 0-100
        /// </summary>
        public int bitrate { get; set; }
    }
    /// <summary>
    /// 音频编码参数
    /// </summary>
    public class AudioConfig
    {
        /// <summary>
        /// 音频编解码器 0：OPUS 1：Raw
        /// </summary>
        public AudioCodec audioCodec { get; set; }

        /// <summary>
        /// 音频采样率 48000：48KHz 44100：44.1KHz
        /// </summary>
        public int sampleRate { get; set; }

        /// <summary>
        /// 音频采深度 目前支持 16bit
        /// </summary>
        public int bitDepth { get; set; }

        /// <summary>
        /// 音频比特率 记录当前值 暂命令固定值不允许修改
        /// </summary>
        public int bitrate { get; set; }

        /// <summary>
        /// 音频声道数 记录当前值 暂命令固定值不允许修改
        /// </summary>
        public int ChannelCount { get; set; }
    }

    /// <summary>
    /// 镜像投屏请求包体(发送端)
    /// </summary>
    public class MirrorCastRequestPayload
    {
        /// <summary>
        /// 投屏模式 0：整机投屏 1：扩展屏幕 2：选定区域投屏
        /// </summary>
        public MirrorCastType type;

        /// <summary>
        /// 设备屏幕宽
        /// </summary>
        public int screenWidth { get; set; }

        /// <summary>
        /// 设备屏幕高
        /// </summary>
        public int screenHeight { get; set; }

        /// <summary>
        /// 选区投屏时区域X坐标
        /// </summary>
        public int distanceX { get; set; }

        /// <summary>
        /// 选区投屏时区域Y坐标
        /// </summary>
        public int distanceY { get; set; }

        /// <summary>
        /// 视频采集模式 0：FFmpeg 1：AndroidDMS(android不可用)
        /// </summary>
        public VideoCaptureMode videoCaptureMode { get; set; }

        /// <summary>
        /// 音频采集模式 0：FFmpeg 1：音频解捕
        /// </summary>
        public AudioCaptureMode audioCaptureMode { get; set; }

        /// <summary>
        /// 音频编码参数
        /// </summary>
        public AudioConfig audioConfig { get; set; }

        /// <summary>
        /// 视频编码参数
        /// </summary>
        public VideoConfig videoConfig { get; set; }
    }
}
