namespace EthernetMonitorView
{
    /// <summary>
    /// Status byte of a device server record.
    /// </summary>
    public enum SERVERSTATUS : byte
    {
    }

    /// <summary>
    /// One port of a device server: who occupies it and its state (0 disconnected, 1 connected,
    /// 2 connect failed, 3 connecting, 4 busy).
    /// </summary>
    public struct SDevice
    {
        public int m_nOccupyState;
        public string m_chComputerName;
    }
}
