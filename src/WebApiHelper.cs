/*
 * Wraps the app's HTTP calls for login, membership, ads, orders, updates, log upload and feedback
 * behind one shared object built on Refit. Most methods wrap their payload with GetDefaultSendDto,
 * which adds app and device metadata from AppService, then post it as JSON text. They turn the
 * reply string into a result with one of two converters. ConvertTarget gives back the bare object,
 * or default when anything fails. ConverTarget gives back a WebApiBizResult that carries a success
 * or failure code. A few calls reuse one cached HttpClient from GetHttpClient; the rest build a
 * fresh Refit client on each call.
 */
using ValvaTo.Helper.Log;
using ValvaTo.Model;
using ValvaTo.Model.Account;
using ValvaTo.Model.Order;
using ValvaTo.Model.WebApi.Response;
using ValvaTo.Services;
using Refit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace ValvaTo
{
    /// <summary>
    /// One instance is shared through Instance, so the cached HttpClient and both base URLs are set
    /// once and then kept by every caller.
    /// </summary>
    public class WebApiHelper
    {
        /// <summary>
        /// Created on the first read of Instance and never replaced after that.
        /// </summary>
        private static WebApiHelper _webApiHelper;

        /// <summary>
        /// Built lazily: the first access runs the field initialisers, which read
        /// AppService.Instance, so AppService must be ready before that point.
        /// </summary>
        public static WebApiHelper Instance
        {
            get
            {
                if (_webApiHelper == null)
                    _webApiHelper = new WebApiHelper();
                return _webApiHelper;
            }
        }

        /// <summary>
        /// Read once when the singleton is created, so a later change to AppService.ApiServerUrl is
        /// not seen by this class.
        /// </summary>
        private readonly string _apiServerUrl = AppService.Instance.ApiServerUrl;

        /// <summary>
        /// Base URL used only by GetAdFromEvritra; every other call goes to _apiServerUrl.
        /// </summary>
        private readonly string _apiEvritraUrl = AppService.Instance.ApiEvritraUrl;

        /// <summary>
        /// Every exception, a timeout from the 10-second shared client included, becomes a failure
        /// result carrying the exception message, so callers never see a throw from here.
        /// </summary>
        public async Task<WebApiBizResult<LoginResDto>> LoginByQRCode(LoginReqDto loginRequestDto)
        {
            try
            {
                var apiUrl = _apiServerUrl;
                string data = JsonHelper.ToJson(loginRequestDto);
                LogHelper.Info("闪联用户登录请求：" + data);
                // Shares the cached HttpClient, so the 10 here only counts if this is the first
                // call to create it.
                var api = GetHttpClient<IAccountApi>(apiUrl, 10);
                string resultStr = await api.LoingByQRCode(JsonHelper.ToJson(GetDefaultSendDto(loginRequestDto)));
                LogHelper.Info("闪联用户登录响应：" + resultStr);
                return ConverTarget<LoginResDto>(resultStr);
            }
            catch(Exception exp)
            {
                // 用户打开app登录 获取登录结果时，可能会出现这个网络连接被中断
                LogHelper.Info("调用LoingByQRCode 发生异常", exp);
                // No Code is passed here, so the failure carries whatever default code
                // BuildFailure uses.
                return WebApiBizResult.BuildFailure<LoginResDto>(exp.Message);
            }
        }

        /// <summary>
        /// Unlike LoginByQRCode there is no try/catch, so network errors and JSON errors reach the
        /// caller.
        /// </summary>
        public async Task<WebApiBizResult<QRCodeVerifyResDto>> QRCodeVerify(QRCodeVerifyReqDto dto)
        {
            var apiUrl = _apiServerUrl;
            string data = JsonHelper.ToJson(dto);
            LogHelper.Info("闪联用户登录时，查询二维码登录状态请求：" + data);
            // A new Refit client is made on every poll and does not use the shared HttpClient or
            // its timeout.
            var api = RestService.For<IAccountApi>(apiUrl);
            string json = await api.QRCodeVerify(JsonHelper.ToJson(GetDefaultSendDto(dto)));
            AppService.Instance.TraceWriteline("闪联用户登录时，查询二维码登录状态响应：" + json);
            LogHelper.Info("闪联用户登录时，查询二维码登录状态响应：" + json);

            return ConverTarget<QRCodeVerifyResDto>(json);
        }

        /// <summary>
        /// Returns null (default) when the reply is blank, when the code is not 200, or when data
        /// is empty.
        /// </summary>
        public async Task<AccountDto> Register(AccountDto registerDto)
        {
            var apiUrl = _apiServerUrl;
            var api = GetHttpClient<IAccountApi>(apiUrl, 10);
            string result = await api.Register(JsonHelper.ToJson(GetDefaultSendDto(registerDto)));
            return ConvertTarget<AccountDto>(result);
        }

        public async Task<AccountDto> QueryMemberInfo(AccountDto info)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IAccountApi>(apiUrl);
            string result = await api.QueryMemberInfo(JsonHelper.ToJson(GetDefaultSendDto(info)));
            // Skips ConvertTarget for a blank reply, although ConvertTarget would already return
            // null for that case.
            if (!string.IsNullOrWhiteSpace(result))
            {
                return ConvertTarget<AccountDto>(result);
            }
            return null;
        }

        /// <summary>
        /// info must not be null: the log line tolerates null, but info.userToken right after it
        /// would throw.
        /// </summary>
        public async Task<WebApiBizResult<AccountDto>> MemberInfo(AccountDto info)
        {
            var apiUrl = _apiServerUrl;
            LogHelper.Error("查询会员资料:" + info?.userId);

            string authHeader = info.userToken;

            // Refit calls this getter only for interface methods that declare an Authorization
            // header, and then sends userToken as its value.
            RefitSettings refitSettings = new RefitSettings
            {
                AuthorizationHeaderValueGetter = (m, c) => new ValueTask<string>(authHeader)
            };
            var api = RestService.For<IAccountApi>(apiUrl, refitSettings);

            // This overload also sets userId on the envelope, beside the token sent in the header.
            string json = await api.MemberInfo(JsonHelper.ToJson(GetDefaultSendDto(info, info.userId)));

            LogHelper.Info("查询会员资料返回结果：" + json);

            return ConverTarget<AccountDto>(json);
        }

        public async Task<AccountDto> UpdataMemberInfo(AccountDto accountDto)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IAccountApi>(apiUrl);
            string result = await api.UpdateMemberInfo(JsonHelper.ToJson(GetDefaultSendDto(accountDto)));
            return ConvertTarget<AccountDto>(result);
        }

        public async Task<List<MemberDto>> QueryMemberTypes(AccountDto info)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IAccountApi>(apiUrl);
            string result = await api.QueryMemberTypes(JsonHelper.ToJson(GetDefaultSendDto(info)));
            return ConvertTarget<List<MemberDto>>(result);
        }

        public async Task<WebApiBizResult<List<MemberProduct>>> MemberProducts(AccountDto info)
        {
            var apiUrl = _apiServerUrl;

            // The null-conditional only protects this line; info.userId below still needs a
            // non-null info.
            string authHeader = info?.userToken;

            RefitSettings refitSettings = new RefitSettings
            {
                AuthorizationHeaderValueGetter = (m, c) => new ValueTask<string>(authHeader)
            };
            var api = RestService.For<IAccountApi>(apiUrl, refitSettings);

            string result = await api.MemberProducts(JsonHelper.ToJson(GetDefaultSendDto(info, info.userId)));
            return ConverTarget<List<MemberProduct>>(result);
        }

        /// <summary>
        /// The reply's data is turned back into a string through ConvertTarget&lt;string&gt;, so
        /// the caller gets null on a non-200 code.
        /// </summary>
        public async Task<string> Logout(AccountDto info)
        {
            var apiUrl = _apiServerUrl;

            string authHeader = info.userToken;

            RefitSettings refitSettings = new RefitSettings
            {
                AuthorizationHeaderValueGetter = (m, c) => new ValueTask<string>(authHeader)
            };
            var api = RestService.For<IAccountApi>(apiUrl, refitSettings);

            string result = await api.Logout(JsonHelper.ToJson(GetDefaultSendDto(info, info.userId)));

            return ConvertTarget<string>(result);
        }

        /// <summary>
        /// The request is serialised as it is, with no SendDto envelope, and the reply is still
        /// expected in code/data form.
        /// </summary>
        public async Task<List<ADXSLResponseDataItem>> GetAdvertisingInfo(ADXSLRequest info)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IAdvertisingApi>(apiUrl);
            string result = await api.GetAdvertisingInfo(JsonHelper.ToJson(info));
            return ConvertTarget<List<ADXSLResponseDataItem>>(result);
        }

        /// <summary>
        /// The Evritra reply is parsed straight into ADXEvritraResponse, not through
        /// ConvertTarget, so it has no code or data wrapper to check.
        /// </summary>
        public async Task<ADXEvritraResponse> GetAdFromEvritra(ADXEvritraRequest info)
        {
            var apiUrl = _apiEvritraUrl;
            var api = RestService.For<IEvritraApi>(apiUrl);
            var jsonData = JsonHelper.ToJson(info);
            LogHelper.Info("从联想服务器获取广告信息----jsonData：" + jsonData);
            // The request is serialised again here; the jsonData string above is used only for
            // logging.
            string result = await api.GetAd(JsonHelper.ToJson(info));
            System.Diagnostics.Trace.WriteLine(result);
            return JsonHelper.FromJson<ADXEvritraResponse>(result);
        }

        /// <summary>
        /// 从IGRS服务器获取广告信息
        /// </summary>
        /// <param name="adType"></param>
        /// <returns></returns>
        public async Task<WebApiBizResult<List<ADResponseDto>>> GetAdFromGALRORA(AdType adType)
        {
            // Any exception becomes a failure result with its message, as in LoginByQRCode; this
            // call also uses the shared HttpClient.
            try
            {
                var apiUrl = _apiServerUrl;
                var api = GetHttpClient<IAdvertisingApi>(_apiServerUrl, 10);
                var requestDto = new Model.WebApi.Request.ADRequestDto
                {
                    adType = adType
                };
                string result = await api.GetAdList(JsonHelper.ToJson(GetDefaultSendDto(requestDto)));
                System.Diagnostics.Trace.WriteLine(result);
                return ConverTarget<List<ADResponseDto>>(result);
            }
            catch (Exception exp)
            {
                return WebApiBizResult.BuildFailure<List<ADResponseDto>>(exp.Message);
            }
        }

        /// <summary>
        /// No AuthorizationHeaderValueGetter is set, so this request sends no token from orderInfo
        /// in an Authorization header.
        /// </summary>
        public async Task<WebApiBizResult<OrderDto>> CreateOrder(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;

            string authHeader = orderInfo.userToken;

            RefitSettings refitSettings = new RefitSettings(); 

            var api = RestService.For<IOrderApi>(apiUrl, refitSettings);

            string result = await api.CreateOrder(JsonHelper.ToJson(GetDefaultSendDto(orderInfo, orderInfo.userId)));

            //在这里做响应结果的解析
            return ConverTarget<OrderDto>(result);
        }

        public async Task<OrderDto> QueryOrderDetail(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;

            string authHeader = orderInfo.userToken;

            RefitSettings refitSettings = new RefitSettings
            {
                AuthorizationHeaderValueGetter = (m, c) => new ValueTask<string>(authHeader)
            };
            var api = RestService.For<IOrderApi>(apiUrl, refitSettings);

            string result = await api.QueryOrderDetail(JsonHelper.ToJson(GetDefaultSendDto(orderInfo, orderInfo.userId)));
            return ConvertTarget<OrderDto>(result);
        }

        /// <summary>
        /// Only orderNo is sent as data; the other fields of orderInfo supply just the token and
        /// userId.
        /// </summary>
        public async Task<OrderDto> OrderPay(OrderDto orderInfo)
        {

            var apiUrl = _apiServerUrl;

            string authHeader = orderInfo.userToken;

            RefitSettings refitSettings = new RefitSettings
            {
                AuthorizationHeaderValueGetter = (m, c) => new ValueTask<string>(authHeader)
            };
            var api = RestService.For<IOrderApi>(apiUrl, refitSettings);

            OrderPayRequestDto orderPayRequest = new OrderPayRequestDto
            {
                orderNo = orderInfo.orderNo
            };
            string result = await api.OrderPay(JsonHelper.ToJson(GetDefaultSendDto(orderPayRequest, orderInfo.userId)));

            return ConvertTarget<OrderDto>(result);
        }

        /// <summary>
        /// No RefitSettings are passed, so no Authorization value is supplied for this call.
        /// </summary>
        public async Task<WebApiBizResult<OrderPaymentResult>> GetPaymentResult(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IOrderApi>(apiUrl);

            string json = await api.GetPaymentResult(JsonHelper.ToJson(GetDefaultSendDto(orderInfo, orderInfo.userId)));
            AppService.Instance.TraceWriteline("获取订单支付结果：" + json);

            return ConverTarget<OrderPaymentResult>(json);
        }

        public async Task<OrderDto> OrderCancel(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;

            string authHeader = orderInfo.userToken;

            RefitSettings refitSettings = new RefitSettings
            {
                AuthorizationHeaderValueGetter = (m, c) => new ValueTask<string>(authHeader)
            };
            var api = RestService.For<IOrderApi>(apiUrl, refitSettings);

            string result = await api.OrderCancel(JsonHelper.ToJson(GetDefaultSendDto(orderInfo, orderInfo.userId)));
            return ConvertTarget<OrderDto>(result);
        }

        /// <summary>
        /// Only app and device metadata go out in the envelope; the AccountDto is the data payload.
        /// </summary>
        public async Task<VersionUpdateInfo> GetAppUpdate(AccountDto userName)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IUpdateApi>(apiUrl);

            string result = await api.GetAppUpdate(JsonHelper.ToJson(GetDefaultSendDto(userName)));
            return ConvertTarget<VersionUpdateInfo>(result);
        }

        public async Task<Models.GetProjectionInfoResponse> GetProjectionInfo(Models.CodeData request)
        {
            var apiUrl = _apiServerUrl;

            var api = RestService.For<IGetProjectionInfoApi>(apiUrl);

            string result = await api.GetProjectionInfo(JsonHelper.ToJson(GetDefaultSendDto(request)));

            return ConvertTarget<Models.GetProjectionInfoResponse>(result);
        }

        /// <summary>
        /// The whole log file is read into memory and sent as a multipart part named after the
        /// file, with the other request fields as separate parameters.
        /// </summary>
        public async Task<UploadLogResponse> UploadLog(UploadLogRequest uploadLogRequest)
        {
            // Throws if the path in uploadLogRequest.file does not exist, before any network call.
            byte[] fileStream = File.ReadAllBytes(uploadLogRequest.file);
            using (MemoryStream ms = new MemoryStream(fileStream))
            {
                FileInfo fileInfo = new FileInfo(uploadLogRequest.file);
                var apiUrl = _apiServerUrl;
                var api = RestService.For<IUploadLogApi>(apiUrl);
                // ConfigureAwait(false) lets ConvertTarget run off the caller's synchronisation
                // context, so the result must not be used to touch UI-bound state before returning
                // to it.
                string result = await api.Upload(uploadLogRequest.deviceId, uploadLogRequest.customOS, uploadLogRequest.customOSVersion, uploadLogRequest.type, new ByteArrayPart(ms.ToArray(), fileInfo.Name), uploadLogRequest.description, uploadLogRequest.deviceManufactor, uploadLogRequest.deviceModel).ConfigureAwait(false);
                return ConvertTarget<UploadLogResponse>(result);
            }
        }

        public async Task<FeedbackResponse> Feedback(FeedbackRequest feedbackRequest)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IFeedbackApi>(apiUrl);
            string result = await api.Feedback(JsonHelper.ToJson(GetDefaultSendDto(feedbackRequest))).ConfigureAwait(false);
            return ConvertTarget<FeedbackResponse>(result);
        }

        /// <summary>
        /// Builds the envelope the server expects: fixed app and device fields from AppService
        /// around the payload t. This overload leaves userId unset.
        /// </summary>
        private SendDto<T> GetDefaultSendDto<T>(T t)
        {
            SendDto<T> sendDto = new SendDto<T>();

            sendDto.companyId = AppService.Instance.CompanyId;
            sendDto.osType = AppService.Instance.OsType;
            sendDto.osVersion = AppService.Instance.OsVersion;
            sendDto.appId = AppService.Instance.EvritraAppId;
            sendDto.appVersionCode = AppService.Instance.GetVersionCode();
            sendDto.appVersionName = AppService.Instance.GetAppVersion();
            sendDto.deviceModel = AppService.Instance.GetDeviceModel();
            sendDto.deviceManufactor = AppService.Instance.GetDeviceManufactur();
            sendDto.deviceId = AppService.Instance.GetDeviceId();
            sendDto.deviceName = AppService.Instance.GetDeviceName();
            sendDto.data = t;

            return sendDto;
        }

        /// <summary>
        /// Same envelope as the overload above plus userId, for calls that act for a logged-in
        /// user.
        /// </summary>
        private SendDto<T> GetDefaultSendDto<T>(T t, string userId)
        {
            SendDto<T> sendDto = new SendDto<T>();

            sendDto.companyId = AppService.Instance.CompanyId;
            sendDto.osType = AppService.Instance.OsType;
            sendDto.osVersion = AppService.Instance.OsVersion;
            sendDto.appId = AppService.Instance.EvritraAppId;
            sendDto.appVersionCode = AppService.Instance.GetVersionCode();
            sendDto.appVersionName = AppService.Instance.GetAppVersion();
            sendDto.deviceModel = AppService.Instance.GetDeviceModel();
            sendDto.deviceManufactor = AppService.Instance.GetDeviceManufactur();
            sendDto.deviceId = AppService.Instance.GetDeviceId();
            sendDto.userId = userId;
            sendDto.deviceName = AppService.Instance.GetDeviceName();
            sendDto.data = t;

            return sendDto;

        }

        /// <summary>
        /// Reads the server wrapper {code, msg, data} and parses data into T. It returns
        /// default(T), null for classes, on a blank reply, on a code other than 200, or on empty
        /// data, so callers cannot tell a failure from an empty result.
        /// </summary>
        private T ConvertTarget<T>(string responseResult)
        {
            if (string.IsNullOrWhiteSpace(responseResult))
            {
                return default(T);
            }
            var apiResultDto = JsonHelper.FromJson<ApiResultDto>(responseResult);

            // data is typed object, so it is turned back into text here and parsed a second time
            // as T; this depends on data's ToString producing JSON text.
            var strResult = apiResultDto.data?.ToString();

            // For example {"code":500,"msg":"x","data":{...}} stops here and gives null, while
            // {"code":200,"data":{...}} goes on to parsing.
            if (apiResultDto.code != 200 || string.IsNullOrEmpty(strResult)) return default;

            return JsonHelper.FromJson<T>(strResult);
        }

        /// <summary>
        /// The Code and Message from the server are kept in the result. A blank reply gives a
        /// failure with a fixed message, a non-200 code such as 401 gives BuildFailure(Message,
        /// 401), and 200 gives BuildSuccess(Data, 200).
        /// </summary>
        private WebApiBizResult<T> ConverTarget<T>(string responseJson)
        {
            if (string.IsNullOrWhiteSpace(responseJson))
            {
                return WebApiBizResult.BuildFailure<T>("返回的 Json 为空");
            }
            WebApiBizResult<T> baseResult = JsonHelper.FromJson<WebApiBizResult<T>>(responseJson);
            if (baseResult.Code != 200)
            {
                return WebApiBizResult.BuildFailure<T>(baseResult.Message, baseResult.Code);
            }
            WebApiBizResult<T> result = JsonHelper.FromJson<WebApiBizResult<T>>(responseJson);

            // Data may still be null on success if the server sent code 200 with no data.
            return WebApiBizResult.BuildSuccess<T>(result.Data, result.Code);
        }

        /// <summary>
        /// Created by the first GetHttpClient call and reused by all later ones.
        /// </summary>
        HttpClient httpclient;

        /// <summary>
        /// Only the first call's baseUrl and timeoutSeconds take effect. Later calls get a Refit
        /// proxy over that same client whatever arguments they pass.
        /// </summary>
        private T GetHttpClient<T>(string baseUrl, int timeoutSeconds, RefitSettings refitSettings = null)
        {
            //防止频繁创建 http对象 作为单例模式 实现
            if (httpclient == null)
            {
                httpclient = new HttpClient
                {
                    Timeout = TimeSpan.FromSeconds(timeoutSeconds),
                    BaseAddress = new Uri(baseUrl)
                };
            }

            // No caller here passes refitSettings, so this branch lets the shared client carry
            // settings such as an Authorization getter.
            if (refitSettings != null)
            {
                return RestService.For<T>(httpclient, refitSettings);
            }

            return RestService.For<T>(httpclient);
        }

    }

    /// <summary>
    /// The reply wrapper that ConvertTarget reads: code 200 means success and data holds the
    /// payload as an untyped object.
    /// </summary>
    public class ApiResultDto
    {
        /// <summary>
        /// 状态码
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 消息描述
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 响应内容
        /// </summary>
        public object data { get; set; }


    }
}
