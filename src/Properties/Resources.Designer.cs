namespace ValvaTo.Properties
{
    /// <summary>
    /// The images of the cast windows, from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static System.Resources.ResourceManager resourceManager;

        internal static System.Resources.ResourceManager ResourceManager => resourceManager ??= new System.Resources.ResourceManager("ValvaTo.Properties.Resources", typeof(Resources).Assembly);

        internal static System.Globalization.CultureInfo Culture { get; set; }

        internal static System.Drawing.Icon app_winform => (System.Drawing.Icon)ResourceManager.GetObject("app_winform", Culture);

        internal static System.Drawing.Bitmap buttonBack => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonBack", Culture);

        internal static System.Drawing.Bitmap buttonBackH => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonBackH", Culture);

        internal static System.Drawing.Bitmap buttonFilePath => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonFilePath", Culture);

        internal static System.Drawing.Bitmap buttonFilePathH => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonFilePathH", Culture);

        internal static System.Drawing.Bitmap buttonHome => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonHome", Culture);

        internal static System.Drawing.Bitmap buttonHomeH => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonHomeH", Culture);

        internal static System.Drawing.Bitmap buttonTask => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonTask", Culture);

        internal static System.Drawing.Bitmap buttonTaskH => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonTaskH", Culture);

        internal static System.Drawing.Bitmap buttonTopmostH => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonTopmostH", Culture);

        internal static System.Drawing.Bitmap buttonTopmosted => (System.Drawing.Bitmap)ResourceManager.GetObject("buttonTopmosted", Culture);

        internal static System.Drawing.Bitmap costA2pdWarn => (System.Drawing.Bitmap)ResourceManager.GetObject("costA2pdWarn", Culture);

        internal static System.Drawing.Bitmap costBle => (System.Drawing.Bitmap)ResourceManager.GetObject("costBle", Culture);

        internal static System.Drawing.Bitmap costBleH => (System.Drawing.Bitmap)ResourceManager.GetObject("costBleH", Culture);

        internal static System.Drawing.Bitmap costBleHid => (System.Drawing.Bitmap)ResourceManager.GetObject("costBleHid", Culture);

        internal static System.Drawing.Bitmap costBleHidH => (System.Drawing.Bitmap)ResourceManager.GetObject("costBleHidH", Culture);

        internal static System.Drawing.Bitmap resizeBottomRight => (System.Drawing.Bitmap)ResourceManager.GetObject("resizeBottomRight", Culture);

        internal static System.Drawing.Bitmap windowClose => (System.Drawing.Bitmap)ResourceManager.GetObject("windowClose", Culture);

        internal static System.Drawing.Bitmap windowCloseH => (System.Drawing.Bitmap)ResourceManager.GetObject("windowCloseH", Culture);

        internal static System.Drawing.Bitmap windowCostAudio => (System.Drawing.Bitmap)ResourceManager.GetObject("windowCostAudio", Culture);

        internal static System.Drawing.Bitmap windowCostAudioH => (System.Drawing.Bitmap)ResourceManager.GetObject("windowCostAudioH", Culture);

        internal static System.Drawing.Bitmap windowMax => (System.Drawing.Bitmap)ResourceManager.GetObject("windowMax", Culture);

        internal static System.Drawing.Bitmap windowMaxH => (System.Drawing.Bitmap)ResourceManager.GetObject("windowMaxH", Culture);

        internal static System.Drawing.Bitmap windowMin => (System.Drawing.Bitmap)ResourceManager.GetObject("windowMin", Culture);

        internal static System.Drawing.Bitmap windowMinH => (System.Drawing.Bitmap)ResourceManager.GetObject("windowMinH", Culture);
    }
}
