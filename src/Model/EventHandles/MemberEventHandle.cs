namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 会员开通通知
    /// </summary>
    public class MemberEventHandle
    {
        /// <summary>
        /// 年会员：ANNUAL 			
        /// 月会员：MONTHY 			
        /// 季会员：SEASON 			
        /// 周会员：WEEKLY
        /// 天会员：DAILY
        /// </summary>
        public string MemberType { get; set; }
    }
}
