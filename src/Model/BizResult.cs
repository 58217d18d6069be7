/*
 * Carries an operation's outcome as a success flag, message and numeric code, with a generic
 * subclass adding a result value. The base constructor is protected, so a plain BizResult comes
 * only from these factories or a subclass; success factories set Message to an empty string unless
 * given one.
 */
namespace ValvaTo.Model
{
    public class BizResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public int Code { get; set; } = 0;

        protected BizResult() { }

        public static BizResult BuildSuccess()
        {
            return new BizResult
            {
                Success = true,
                Message = "",
            };
        }
        /// <summary>
        /// Unlike the parameterless overload, lets a success carry a message and a code.
        /// </summary>
        public static BizResult BuildSuccess(string msg, int code = 0)
        {
            return new BizResult
            {
                Success = true,
                Message = msg,
                Code = code

            };
        }

        /// <summary>
        /// Code stays 0 unless the caller passes one, so 0 alone does not tell success from
        /// failure.
        /// </summary>
        public static BizResult BuildFailure(string message, int code = 0)
        {
            return new BizResult
            {
                Success = false,
                Message = message,
                Code = code
            };
        }

        public static BizResult<T> BuildSuccess<T>(T data, int code = 0)
        {
            return new BizResult<T>
            {
                Success = true,
                Message = "",
                Result = data,
                Code = code
            };
        }

        /// <summary>
        /// Result is set to default, so a failed reference type carries null and a failed int
        /// carries 0.
        /// </summary>
        public static BizResult<T> BuildFailure<T>(string message, int code = 0)
        {
            return new BizResult<T>
            {
                Success = false,
                Message = message,
                Result = default,
                Code = code,
            };
        }
    }
    /// <summary>
    /// 验签结果
    /// </summary>
    public class BizResult<T> : BizResult
    {
        /// <summary>
        /// 验签结果
        /// </summary>
        public T Result { get; set; }
    }
}
