/*
 * Result wrapper with Success, Message and Code. The generic CastResult<T> adds a Result payload.
 * Because the base constructor is protected, outside code builds a plain CastResult only through
 * the static Build methods. The parameterless BuildSuccess sets Message to an empty string. The
 * failure builders keep the message as given, and BuildFailure<T> leaves Result as default(T).
 */
using ValvaTo.Enums;

namespace ValvaTo.Model.Capture
{
    public class CastResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public int Code { get; set; }

        /// <summary>
        /// Success starts false, so an instance made without a success builder reads as a failure.
        /// </summary>
        protected CastResult()
        {
            Success = false;
        }

        public static CastResult BuildSuccess()
        {
            return new CastResult { Success = true, Message = "" };
        }
        public static CastResult BuildSuccess(string msg,int code = 0)
        {
            return new CastResult { Success = true, Message = msg ,Code=code};
        }
        public static CastResult BuildFailure(string message,int code = 0)
        {
            return new CastResult { Success = false, Message = message, Code = code };
        }
        public static CastResult<T> BuildSuccess<T>(T data, int code = 0)
        {
            return new CastResult<T>
            {
                Success = true,
                Message = "",
                Result = data,
                Code = code
            };
        }
        public static CastResult<T> BuildFailure<T>(string message, int code = 0)
        {
            return new CastResult<T>
            {
                Success = false,
                Message = message,
                Result = default(T),
                Code = code,
            };
        }
    }

    public class CastResult<T> : CastResult
    {
        public T Result { get; set; }
    }
}
