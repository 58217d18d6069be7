namespace ValvaTo.Network
{
    /// <summary>
    /// The connect_type codes of the TV's control protocol.
    /// </summary>
    public enum NetConnectType
    {
        Unknown = 0,
        WIFI = 1,
    }
}
