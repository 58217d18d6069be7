/*
 * Snapshot of a system hotspot: credentials plus two state flags.
 */
namespace ValvaTo.Model;

public class SystemHotspotInfo
{
    public string SSID { get; set; }

    public string Password { get; set; }

    public bool ConnectBySystemHotspot { get; set; }

    public bool IsSystemHotspotBefore { get; set; }
}
