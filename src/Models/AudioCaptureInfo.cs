namespace ValvaTo.Models
{
    /// <summary>
    /// Reports how far audio capture is supported on this machine.
    /// </summary>
    class AudioCaptureInfo
    {
        /**
         * 0 - Not support audio capture
         * 1 - Windows 7+ an add-on software is required
         * 2 - support
         */
        public int captype { get; set; }
    }
}
