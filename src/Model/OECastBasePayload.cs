namespace ValvaTo.Model
{
    /// <summary>
    /// 业务请求的基础参数
    /// </summary>
    public class BusinessResponseBasePayload
    {
        /// <summary>
        /// 响应业务处理的结果
        /// </summary>
        public BusinessStatus status { get; set; } = BusinessStatus.Success;
        /// <summary>
        /// 响应错误的报文描述
        /// </summary>
        public string desc { get; set; }
        
    }

    /// <summary>
    /// Request payloads also default to Success.
    /// </summary>
    public class BusinessRequestBasePayload
    {
        /// <summary>
        /// 业务请求的状态
        /// </summary>
        public BusinessStatus status { get; set; } = BusinessStatus.Success;
        /// <summary>
        /// 业务请求的描述
        /// </summary>
        public string desc { get; set; }
      
    }
}
