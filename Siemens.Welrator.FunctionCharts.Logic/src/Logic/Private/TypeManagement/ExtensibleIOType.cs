namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// How a block's I/O extends (its attribute 23001): None for a fixed I/O.
    /// </summary>
    internal enum ExtensibleIOType
    {
        None = 0,
    }
}
