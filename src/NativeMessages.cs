namespace ValvaTo
{
    /// <summary>
    /// The RFCOMM answer to a phone: its address, this PC's address and port, the answer and the
    /// program's version.
    /// </summary>
    public record SendMsg<T1, T2, T3, T4, T5, T6>(T1 phoneip, T2 ip, T3 state, T4 cmd, T5 port, T6 version);

    /// <summary>
    /// The Wi-Fi Direct group a phone is to join, sent over RFCOMM.
    /// </summary>
    public record SendP2PMsg<T1, T2, T3, T4, T5, T6>(T1 ssid, T2 pwd, T3 cmd, T4 dev_id, T5 version, T6 state);

    /// <summary>
    /// The name the AirPlay receiver shows.
    /// </summary>
    public record StartAirplayMsg<T>(T name);
}
