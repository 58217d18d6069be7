/*
 * Screen capture settings; width and height start at 0, while the constructor presets frame rate
 * 30, quality 100 and GOP 10000.
 */
namespace ValvaTo.Models
{
    public class CaptureInfo
    {
        public CaptureInfo() {
            framerate = 30;
            quality = 100;
            gop = 10000;
        }

        public int width { get; set; }
        public int height { get; set; }
        public int framerate { get; set; }
        public int quality { get; set; }
        public int gop { get; set; }
    }
}
