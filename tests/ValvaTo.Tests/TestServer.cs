using System.Configuration;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using BusinessServer;
using Xunit;

namespace ValvaTo.Tests
{
    /// <summary>
    /// The stand-in web server, started once on a free loopback port; the app's setting ServerUrl
    /// points at it before the app builds its web client.
    /// </summary>
    public static class TestServer
    {
        public static readonly ServerState State = new ServerState();

        private static readonly Lazy<string> url = new Lazy<string>(Start);

        public static string Url => url.Value;

        private static string Start()
        {
            var app = BusinessServerApp.Create(new[] { "--urls", "http://127.0.0.1:0" }, State);
            app.StartAsync().GetAwaiter().GetResult();
            string serverUrl = app.Urls.First() + "/active";
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove("ServerUrl");
            config.AppSettings.Settings.Add("ServerUrl", serverUrl);
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
            return serverUrl;
        }

        private static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// A test's own call of the server, POST {Url}/test/{name}; the data of its answer.
        /// </summary>
        public static async Task<JsonNode> Call(string name, object body)
        {
            var answer = await http.PostAsJsonAsync($"{Url}/test/{name}", body);
            return JsonNode.Parse(await answer.Content.ReadAsStringAsync())["data"];
        }

        /// <summary>
        /// Waits until the condition holds, at most ten seconds.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(100);
            }
            Assert.True(condition());
        }
    }
}
