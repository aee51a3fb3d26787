/*
 * Supplies the logic layer's trace clients, all under the "FCP" and "Logic" names at four levels;
 * the last three fields reuse existing clients instead of creating new ones, so OperationAbort
 * writes at Warning level, Online at Info and OnlineDebug at Debug.
 */
using Siemens.Welrator.FunctionCharts.Logic.Tracing;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal static class Tracer
    {
        internal static readonly TraceClient Debug =
            TraceClient.Create("FCP", "Logic", TraceLevel.Debug);
        internal static readonly TraceClient Info =
            TraceClient.Create("FCP", "Logic", TraceLevel.Info);
        internal static readonly TraceClient Warning =
            TraceClient.Create("FCP", "Logic", TraceLevel.Warning);
        internal static readonly TraceClient Error =
            TraceClient.Create("FCP", "Logic", TraceLevel.Error);
        
        internal static readonly TraceClient OperationAbort = Tracer.Warning;
        internal static readonly TraceClient Online = Tracer.Info;
        internal static readonly TraceClient OnlineDebug = Tracer.Debug;
    }
}
