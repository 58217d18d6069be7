/*
 * Wraps a web API business result: a success flag, a message read from msg and a code read from
 * code, plus Data read from data in the generic subclass. The constructor is protected, so outside
 * code creates base instances only through the static BuildSuccess and BuildFailure factories; the
 * generic subclass keeps a public default constructor.
 */
using Newtonsoft.Json;

namespace ValvaTo.Model;

public class WebApiBizResult
{
    protected WebApiBizResult()
    {
    }

    public bool Success { get; set; }

    [JsonProperty("msg")]
    public string Message { get; set; }

    [JsonProperty("code")]
    public int Code { get; set; }

    /// <summary>
    /// 构建成功
    /// </summary>
    /// <returns></returns>
    public static WebApiBizResult BuildSuccess()
    {
        // Code is not set here and stays at its default of 0.
        return new WebApiBizResult()
        {
            Success = true,
            Message = ""
        };
    }

    public static WebApiBizResult BuildSuccess(string msg, int code = 0)
    {
        return new WebApiBizResult()
        {
            Success = true,
            Message = msg,
            Code = code
        };
    }

    /// <summary>
    /// 构建失败
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static WebApiBizResult BuildFailure(string message, int code = 0)
    {
        return new WebApiBizResult()
        {
            Success = false,
            Message = message,
            Code = code,
        };
    }

    /// <summary>
    /// 构建成功的作业对象
    /// </summary>
    /// <param name="data">返回的数据</param>
    /// <returns></returns>
    public static WebApiBizResult<T> BuildSuccess<T>(T data, int code = 0)
    {
        return new WebApiBizResult<T>()
        {
            Success = true,
            Message = "",
            Data = data,
            Code = code,
        };
    }

    /// <summary>
    /// 构建失败的作业对象
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static WebApiBizResult<T> BuildFailure<T>(string message, int code = 0)
    {
        // Data is default(T): null for reference types and zero for value types, so callers must
        // check Success before using Data.
        return new WebApiBizResult<T>()
        {
            Success = false,
            Message = message,
            Data = default(T),
            Code = code,
        };
    }


}

public class WebApiBizResult<T> : WebApiBizResult
{

    [JsonProperty("data")]
    public T Data { get; set; }

}
