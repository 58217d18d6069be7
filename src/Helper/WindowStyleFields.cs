/*
 * Win32 extended-style bits and the GetWindowLong index (-20) used to read or write them; the bits
 * are combined bitwise.
 */
namespace ValvaTo.Helper
{
    public static class ExtendedWindowStyles
    {
        public const int WS_EX_TOOLWINDOW = 0x00000080;
        public const int WS_EX_APPWINDOW = 0x00040000;
    }

    public static class GetWindowLongFields
    {
        public const int GWL_EXSTYLE = -20;
    }
}
