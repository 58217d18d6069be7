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

    public static class BusinessServerApp
    {
        public static WebApplication Create(string[] args, ServerState state)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            var app = builder.Build();
            // The release URL of the app has the path prefix /active; the test URL has none.
            app.UsePathBase("/active");

            Post(app, "/login/qrcode/generate", (user, data) => state.GenerateQrCode());
            Post(app, "/login/qrcode/verify", (user, data) => state.VerifyQrCode((string)data?["qrcodeId"]));
            Post(app, "/user/member/info", (user, data) => state.MemberInfo(user));
            Post(app, "/user/registration", (user, data) => state.Register((string)data?["evritraUserId"], (string)data?["userName"]));
            Post(app, "/login/logout", (user, data) => state.Logout(user));
            return app;
        }

        /// <summary>
        /// Maps a POST whose body is the app's envelope: the handler gets its userId and data.
        /// </summary>
        private static void Post(WebApplication app, string path, Func<string, JsonNode, Answer> handler)
        {
            app.MapPost(path, async (HttpRequest request) =>
            {
                using var reader = new StreamReader(request.Body);
                var envelope = JsonNode.Parse(await reader.ReadToEndAsync());
                return Results.Json(handler((string)envelope?["userId"], envelope?["data"]));
            });
        }
    }
}
