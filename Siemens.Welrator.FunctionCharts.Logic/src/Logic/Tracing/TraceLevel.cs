/*
 * Trace levels numbered in order from None up to Call.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Tracing
{
    public enum TraceLevel
    {
        /// <summary>
        /// None is zero, so it is the default value.
        /// </summary>
        None    = 0,
        Fatal   = 1,
        Error   = 2,
        Warning = 3,
        Info    = 4,
        Verbose = 5,
        Debug   = 6,
        Call    = 7,
    }
}
