// Local stand-in of the vendor's web server: the routes the app calls, each answering in the
// {code,msg,data} envelope from the request and the server's own state (ServerState).
using System.Text.Json.Nodes;

namespace BusinessServer
{
    /// <summary>
    /// One answer of the server: code 200 with data, or another code with its message.
    /// </summary>
    public record Answer(int code, string msg, object data)
    {
        public static Answer Ok(object data) => new Answer(200, "ok", data);

        public static Answer Fail(int code, string msg) => new Answer(code, msg, null);
    }

    /// <summary>
    /// A request in the app's envelope: who asks, its data, the whole envelope and the server's
    /// own base URL, for the links the answer gives.
    /// </summary>
    public record Call(string UserId, JsonNode Data, JsonNode Envelope, string BaseUrl)
    {
        public string Text(string name) => (string)Data?[name];
    }

    public static class BusinessServerApp
    {
        public static WebApplication Create(string[] args, ServerState state)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            var app = builder.Build();
            // The release URL of the app has the path prefix /active; the test URL has none.
            app.UsePathBase("/active");

            Post(app, "/login/qrcode/generate", call => state.GenerateQrCode());
            Post(app, "/login/qrcode/verify", call => state.VerifyQrCode(call.Text("qrcodeId")));
            Post(app, "/user/member/info", call => state.MemberInfo(call.UserId));
            Post(app, "/user/registration", call => state.Register(call.Text("evritraUserId"), call.Text("userName")));
            Post(app, "/login/logout", call => state.Logout(call.UserId));
            Post(app, "/member/products", call => state.MemberProducts());
            Post(app, "/order/create", call => state.CreateOrder(call.UserId, call.Text("memberId"), (int?)call.Data?["payment"] ?? 0));
            Post(app, "/order/orderDetail", call => state.OrderDetail(call.Text("orderNo")));
            Post(app, "/order/pay", call => state.PayInfo(call.Text("orderNo")));
            Post(app, "/order/paymentResult", call => state.PaymentResult(call.Text("orderNo")));
            Post(app, "/order/cancel", call => state.CancelOrder(call.Text("orderNo")));
            Post(app, "/ota/appUpdate", call => state.AppUpdate((int?)call.Envelope?["appVersionCode"] ?? 0, call.BaseUrl));
            Post(app, "/device/feedback", call => state.Feedback(call.Data));
            Post(app, "/ad/list", call => state.Ads((int?)call.Data?["adType"] ?? 0, call.BaseUrl));
            Post(app, "/device/getProjectionInfo", call => state.ProjectionInfo(call.Text("projectionCode")));

            app.MapPost("/file/upload", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var file = form.Files["file"];
                if (file == null)
                {
                    return Results.Json(Answer.Fail(400, "没有文件"));
                }
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream);
                return Results.Json(state.Upload(file.FileName, stream.ToArray(), form.ToDictionary(f => f.Key, f => f.Value.ToString()), BaseUrl(request)));
            });
            app.MapGet("/files/{id}/{name}", (string id, string name) => File(state.UploadedFile(id)));
            app.MapGet("/dl/{name}", (string name) => File(state.DownloadFile(name)));
            app.MapGet("/img/{name}", (string name) => File(state.AdImage(name)));

            // Tests alone call these: the phone's scan, the payment and the server's own data.
            Test(app, "scanQrCode", body => state.ScanQrCode((string)body["qrcodeId"], (string)body["userName"]));
            Test(app, "payOrder", body => state.PayOrder((string)body["orderNo"]));
            Test(app, "isSignedOut", body => state.IsSignedOut((string)body["userId"]));
            Test(app, "setRelease", body =>
            {
                state.SetRelease((int)body["versionCode"], (string)body["versionName"], (string)body["fileName"], Bytes(body["installer"]), (bool?)body["force"] ?? false);
                return null;
            });
            Test(app, "addAd", body =>
            {
                state.AddAd((int)body["type"], (DateTime)body["start"], (DateTime)body["end"], (string)body["image"], Bytes(body["bytes"]), (string)body["jumpUrl"]);
                return null;
            });
            Test(app, "addProjectionDevice", body =>
            {
                state.AddProjectionDevice((string)body["code"], (int)body["deviceType"], (string)body["ip"], (int)body["port"], (string)body["mac"], (string)body["name"]);
                return null;
            });
            Test(app, "feedbacks", body => state.Feedbacks);
            return app;
        }

        private static IResult File(byte[] bytes)
        {
            return bytes == null ? Results.NotFound() : Results.Bytes(bytes, "application/octet-stream");
        }

        private static string BaseUrl(HttpRequest request)
        {
            return $"{request.Scheme}://{request.Host}{request.PathBase}";
        }

        private static byte[] Bytes(JsonNode base64) => Convert.FromBase64String((string)base64);

        /// <summary>
        /// Maps a test's call, POST /test/{name}, whose body names the parameters of the call.
        /// </summary>
        private static void Test(WebApplication app, string name, Func<JsonNode, object> call)
        {
            app.MapPost("/test/" + name, async (HttpRequest request) =>
                Results.Json(Answer.Ok(call(await JsonNode.ParseAsync(request.Body)))));
        }

        /// <summary>
        /// Maps a POST whose body is the app's envelope.
        /// </summary>
        private static void Post(WebApplication app, string path, Func<Call, Answer> handler)
        {
            app.MapPost(path, async (HttpRequest request) =>
            {
                using var reader = new StreamReader(request.Body);
                var envelope = JsonNode.Parse(await reader.ReadToEndAsync());
                return Results.Json(handler(new Call((string)envelope?["userId"], envelope?["data"], envelope, BaseUrl(request))));
            });
        }
    }
}
