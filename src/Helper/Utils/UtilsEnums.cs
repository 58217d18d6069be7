/*
 * Defines a MAC-address separator choice and combinable thumbnail request flags.
 */
using System;

namespace ValvaTo.Helper.Utils
{
    public enum MacSeparator
    {
        None = 0,
        Colon = 1,
        Hyphen = 2,
    }

    /// <summary>
    /// Each value is a power of two, so options combine by OR: InMemoryOnly | IconOnly is 6.
    /// </summary>
    [Flags]
    public enum ThumbnailOptions
    {
        None = 0,
        BiggerSizeOk = 1,
        InMemoryOnly = 2,
        IconOnly = 4,
        ThumbnailOnly = 8,
        InCacheOnly = 16,
    }
}
