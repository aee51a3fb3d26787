namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Entries of an object's modified-elements list that are no attribute id: Nothing marks the object as newly
    /// created in the multiuser session.
    /// </summary>
    internal enum Topology
    {
        Nothing = 0,
    }
}
