/*
 * One advertisement record as returned by the web API: ids, status, start and end times, texts,
 * image, jump url and sort order; appName is typed object, so any JSON shape binds there.
 */
namespace ValvaTo.Model.WebApi.Response
{
    public class ADResponseDto
    {
        public string id { get; set; }
        public string appId { get; set; }
        public object appName { get; set; }
        public int status { get; set; }
        public string startTime { get; set; }
        public string endTime { get; set; }
        public string createTime { get; set; }
        public string updateTime { get; set; }
        public string adTitle { get; set; }
        public string adDesc { get; set; }
        public AdType adType { get; set; }
        public string adImg { get; set; }
        public string jumpUrl { get; set; }
        public int sort { get; set; }

    }
}
