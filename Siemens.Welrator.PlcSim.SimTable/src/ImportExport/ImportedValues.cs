namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    /// <summary>
    /// The monitor values of an imported row, named as their columns are.
    /// </summary>
    public interface IMonitorValue
    {
        bool ModifyWarning { get; }

        bool MonitorBit { get; }
    }

    /// <summary>
    /// The modify value of an imported row, named as its column is.
    /// </summary>
    public interface IModifyValue
    {
        string Action { get; }
    }
}
