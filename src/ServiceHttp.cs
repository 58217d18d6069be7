using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ValvaTo.Model;
using ValvaTo.Model.WebApi.Response;

namespace ValvaTo
{
    /// <summary>
    /// The ads of the web server: the banners and the download of an ad's image.
    /// </summary>
    public static class ServiceHttp
    {
        private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// The banner ads whose time window holds now; an empty list when there are none or the
        /// server fails.
        /// </summary>
        public static async Task<List<BannerAD>> GetADFromGALRORA()
        {
            var result = await WebApiHelper.Instance.GetAdFromGALRORA(AdType.Banner);
            if (!result.Success || result.Data == null)
            {
                LogHelper.Info($"获取Banner广告失败：{result.Message}");
                return new List<BannerAD>();
            }
            var banners = new List<BannerAD>();
            foreach (var ad in result.Data.OrderBy(ad => ad.sort))
            {
                if (DateTime.TryParse(ad.startTime, out var start) && DateTime.TryParse(ad.endTime, out var end) && DateTime.Now > start && DateTime.Now < end)
                {
                    banners.Add(new BannerAD
                    {
                        ADUrl = ad.adImg,
                        JumpUrl = ad.jumpUrl,
                        Start = start,
                        End = end,
                        BannerType = BannerType.GALRORA,
                        NATIVEUrlDes = ad.adDesc,
                    });
                }
            }
            return banners;
        }

        /// <summary>
        /// The file name at the end of the URL's path.
        /// </summary>
        public static string GetHttpFileName(string url)
        {
            return Path.GetFileName(new Uri(url).AbsolutePath);
        }

        /// <summary>
        /// Downloads the image to the path in the background; done is told whether it worked.
        /// </summary>
        public static void DownloadADImage(string url, string path, Action<string, bool> done)
        {
            Task.Run(async () =>
            {
                try
                {
                    var bytes = await httpClient.GetByteArrayAsync(url);
                    await File.WriteAllBytesAsync(path, bytes);
                    done?.Invoke("", true);
                }
                catch (Exception ex)
                {
                    LogHelper.Info($"下载广告图片失败：{url}，{ex.Message}");
                    done?.Invoke("", false);
                }
            });
        }
    }
}
