/*
 * Start-cast request that extends the shared system message with video size, frame rate, display
 * offsets, brightness, and flags for a password and home key.
 */
namespace ValvaTo.Models
{
    public class StartCastRequest : BaseSysModel
    {
        public int scale { get; set; }
        public int hasPassword { get; set; }
        public string mac { get; set; }
        public int distanceY { get; set; }
        public int width { get; set; }
        public bool isHomeKey { get; set; }
        public int connect_type { get; set; }
        public int video_fps { get; set; }
        public int saving { get; set; }
        public int height { get; set; }
        public int brightness { get; set; }
        public int video_size { get; set; }
        public int distanceX { get; set; }
    }
}
