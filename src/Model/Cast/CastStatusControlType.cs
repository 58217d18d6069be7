namespace ValvaTo.Model.Cast
{
    /// <summary>
    /// 投屏控制回传参数
    /// </summary>
    public class CastStatusControlType
    {
        // 发送端推送
        // 音频解码器
        public const string OECast_Audio_Codecs = "oecast_audio_codecs";
        // 音频播放状态
        public const string OECast_Audio_Play_Status = "oecast_audio_play_status";
        // 屏幕方向控制
        public const string OECast_Rotation = "oecast_rotation";
        // 设备屏幕状态
        public const string OECast_Screen_State = "oecast_screen_state";
        // 远程控制开启
        public const string OECast_enable_control = "oecast_enable_control";
        // 远程控制状态
        public const string OECast_Control_Status = "oecast_control_status";
        // 远程控制关闭
        public const string OECast_disable_control = "oecast_disable_control";

        // 接收端推送
        // 查询蓝牙Rfcomm配对状态
        public const string OECast_check_bt_pair_state = "oecast_check_bt_pair_state";
        // 获取发送端已配对蓝牙设备
        public const string OEcast_bt_paired_devices = "oecast_bt_paired_devices";
        // 请求屏幕校准数据
        public const string OEcast_screen_calibration_request = "oecast_screen_calibration_request";
        // 提交屏幕校准数据
        public const string OEcast_screen_calibration_data = "oecast_screen_calibration_data";
        // 执行屏幕校准中(坐标轴范围内)
        public const string OEcast_screen_calibration_step = "oecast_screen_calibration_step";
        // 屏幕数据已接收
        public const string OEcast_cast_data_received = "oecast_cast_data_received";
        // 屏幕数据接收状态查询
        public const string OEcast_cast_data_state_query = "oecast_cast_data_state_query";
        // 屏幕数据未接收
        public const string OEcast_cast_data_unreceived = "oecast_cast_data_unreceived";
        // 发送远程控制请求
        public const string OEcast_request_enable_control = "oecast_request_enable_control";
        // 发送端允许远控结果
        public const string OEcast_allow_control_result = "oecast_allow_control_result";
        // 接收端推送
        // 发送端IDR(关键帧)请求
        public const string OEcast_idr_request = "oecast_idr_request";
    }
}
