/*
 * Response payload base adding a parameter type code to status and description.
 */
namespace ValvaTo.Model
{
    public class OECastBaseResponsePayload : BusinessResponseBasePayload
    {
        /// <summary>
        /// 参数值的types：1:传入1表示后面的参数值是UInt32类型。 。2:传入2表示后面的参数值是字符串类型
        /// </summary>
        public string parameterType { get; set; }
    }
}
