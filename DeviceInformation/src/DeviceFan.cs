namespace DeviceInformation
{
    /// <summary>
    /// A fan of the device; DeviceInfo.Fans holds them, nothing reads one yet.
    /// </summary>
    public class DeviceFan
    {
    }
}
