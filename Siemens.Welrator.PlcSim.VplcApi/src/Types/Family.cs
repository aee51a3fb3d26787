namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    /// <summary>
    /// Passed to PowerOn and to ISimulationRuntimeFactory.Create. Implicit values run from 0 to 5.
    /// </summary>
    public enum Family
    {
        S71200,
        S71500,
        ET200SP,
        ET200PRO,
        S71500_RH,
        WinAC
    }
}
