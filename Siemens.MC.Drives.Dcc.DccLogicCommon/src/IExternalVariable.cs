namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// A chart interface variable (an external variable of the chart) that connections can reach
    /// like a pin.
    /// </summary>
    public interface IExternalVariable : IConnectablePartner
    {
    }
}
