namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Abstract result of the <see cref="RefSpec.ParseData"/>: Successful, syntax error, etc...</summary>
    internal enum ParseStatus
    {
        /// <summary>
        /// neutral value which has no real meaning and which is simply the default initialization of this enum
        /// </summary>
        Ok = 0,
        /// <summary>
        /// Values are sequential, not flags, so a status holds exactly one outcome.
        /// </summary>
        Nop,
        Syntax,
        Range,
        Precision,
        Incompatible
    }
}
