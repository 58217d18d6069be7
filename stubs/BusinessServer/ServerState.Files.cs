// Local stand-in of the vendor's web server: the app's updates, uploaded logs and feedback, ads
// and projection codes, each held as the state that tests or the operator put in.
using System.Text.Json.Nodes;

namespace BusinessServer
{
    public partial class ServerState
    {
        private record Release(int Code, string Name, string FileName, byte[] Bytes, bool Force);

        private record Ad(string Id, int Type, DateTime Start, DateTime End, string Image, byte[] Bytes, string JumpUrl);

        private record Device(int Type, string Ip, string Port, string Mac, string Name);

        private Release release;
        private readonly Dictionary<string, (string name, byte[] bytes, Dictionary<string, string> fields)> uploads = new Dictionary<string, (string, byte[], Dictionary<string, string>)>();
        private readonly List<JsonNode> feedbacks = new List<JsonNode>();
        private readonly List<Ad> ads = new List<Ad>();
        private readonly Dictionary<string, Device> projectionDevices = new Dictionary<string, Device>();

        /// <summary>
        /// The version the server offers, with its installer.
        /// </summary>
        public void SetRelease(int versionCode, string versionName, string fileName, byte[] installer, bool force = false)
        {
            lock (sync)
            {
                release = new Release(versionCode, versionName, fileName, installer, force);
            }
        }

        public Answer AppUpdate(int clientVersionCode, string baseUrl)
        {
            lock (sync)
            {
                if (release == null)
                {
                    return Answer.Fail(NotFound, "没有版本");
                }
                return Answer.Ok(new
                {
                    updatesAvailable = release.Code > clientVersionCode ? 1 : 0,
                    appName = release.FileName,
                    appVersionCode = release.Code,
                    appVersionName = release.Name,
                    appId = "valvato",
                    isForce = release.Force ? 1 : 0,
                    updateContents = "新版本 " + release.Name,
                    downloadUrl = $"{baseUrl}/dl/{release.FileName}",
                    appSize = release.Bytes.Length,
                });
            }
        }

        public byte[] DownloadFile(string name)
        {
            lock (sync)
            {
                return release?.FileName == name ? release.Bytes : null;
            }
        }

        public Answer Upload(string name, byte[] bytes, Dictionary<string, string> fields, string baseUrl)
        {
            lock (sync)
            {
                string id = NewId();
                uploads[id] = (name, bytes, fields);
                return Answer.Ok(new { url = $"{baseUrl}/files/{id}/{Uri.EscapeDataString(name)}" });
            }
        }

        public byte[] UploadedFile(string id)
        {
            lock (sync)
            {
                return uploads.TryGetValue(id, out var upload) ? upload.bytes : null;
            }
        }

        /// <summary>
        /// The names and contents of the files uploaded, oldest first.
        /// </summary>
        public IReadOnlyList<(string name, byte[] bytes)> Uploads
        {
            get
            {
                lock (sync)
                {
                    return uploads.Values.Select(u => (u.name, u.bytes)).ToList();
                }
            }
        }

        public Answer Feedback(JsonNode feedback)
        {
            lock (sync)
            {
                feedbacks.Add(feedback?.DeepClone());
                return Answer.Ok(new { });
            }
        }

        /// <summary>
        /// The feedback received, oldest first.
        /// </summary>
        public IReadOnlyList<JsonNode> Feedbacks
        {
            get
            {
                lock (sync)
                {
                    return feedbacks.ToList();
                }
            }
        }

        /// <summary>
        /// An ad of a type (1 splash, 2 banner) shown from start to end.
        /// </summary>
        public void AddAd(int type, DateTime start, DateTime end, string image, byte[] bytes, string jumpUrl)
        {
            lock (sync)
            {
                ads.Add(new Ad(NewId(), type, start, end, image, bytes, jumpUrl));
            }
        }

        /// <summary>
        /// The ads of the type, each with its time window for the app to keep to.
        /// </summary>
        public Answer Ads(int type, string baseUrl)
        {
            lock (sync)
            {
                return Answer.Ok(ads.Where(a => a.Type == type).Select((a, i) => new
                {
                    id = a.Id,
                    appId = "valvato",
                    status = 1,
                    startTime = a.Start.ToString("yyyy-MM-dd HH:mm:ss"),
                    endTime = a.End.ToString("yyyy-MM-dd HH:mm:ss"),
                    adTitle = a.Image,
                    adDesc = "",
                    adType = a.Type,
                    adImg = $"{baseUrl}/img/{a.Image}",
                    jumpUrl = a.JumpUrl,
                    sort = i,
                }).ToList());
            }
        }

        public byte[] AdImage(string name)
        {
            lock (sync)
            {
                return ads.FirstOrDefault(a => a.Image == name)?.Bytes;
            }
        }

        /// <summary>
        /// A device that shows the projection code.
        /// </summary>
        public void AddProjectionDevice(string code, int deviceType, string ip, int port, string mac, string name)
        {
            lock (sync)
            {
                projectionDevices[code] = new Device(deviceType, ip, port.ToString(), mac, name);
            }
        }

        public Answer ProjectionInfo(string code)
        {
            lock (sync)
            {
                if (code == null || !projectionDevices.TryGetValue(code, out var device))
                {
                    return Answer.Fail(NotFound, "投屏码无效");
                }
                return Answer.Ok(new { deviceType = device.Type, ip = device.Ip, port = device.Port, deviceMac = device.Mac, deviceName = device.Name, deviceId = device.Mac });
            }
        }
    }
}
