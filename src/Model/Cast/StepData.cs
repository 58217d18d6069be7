namespace ValvaTo.Model.Cast
{
    /// <summary>
    /// 屏幕校准下一步数据
    /// </summary>
    public class StepData
    {
        /// <summary>
        /// 步骤 1：左上角 2：右上角 3：右下角 4：左下角
        /// </summary>
        public int step { get; set; }

        /// <summary>
        /// 坐标点性
        /// </summary>
        public int x { get; set; }

        /// <summary>
        /// 坐标点Y
        /// </summary>
        public int y { get; set; }
    }
}
