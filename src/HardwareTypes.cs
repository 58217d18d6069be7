/*
 * Enumerates physical device kinds and names that match WMI class and property names for hardware
 * details.
 */
namespace ValvaTo
{
    public enum PhysicalDeviceType
    {
        NONE = 0,
        IWB = 1,
        MC = 2,
        PC = 3,
    }

    public enum WindowsAPIKeys
    {
        Name = 0,
        VideoProcessor = 1,
        AdapterRAM = 2,
        ScreenWidth = 3,
        ScreenHeight = 4,
        Version = 5,
        Size = 6,
        Capacity = 7,
        NumberOfCores = 8,
    }

    /// <summary>
    /// ToString yields the exact member text, including the lowercase win32_DiskDrive.
    /// </summary>
    public enum WindowsAPIType
    {
        Win32_PhysicalMemory = 0,
        Win32_Processor = 1,
        win32_DiskDrive = 2,
        Win32_ComputerSystemProduct = 3,
        Win32_DesktopMonitor = 4,
        Win32_VideoController = 5,
        Win32_OperatingSystem = 6,
    }
}
