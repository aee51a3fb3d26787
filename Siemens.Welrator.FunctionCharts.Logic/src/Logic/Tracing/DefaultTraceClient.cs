/*
 * Trace client that reports itself inactive and discards every message. It can only be reached
 * through the shared Instance, which TraceClient.Create returns when no Dcs tracer can be created,
 * so callers never receive null.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Tracing
{
    internal sealed class DefaultTraceClient : TraceClient
    {
        private DefaultTraceClient()
        { }

        #region ITrace Members

        public override bool IsActive()
        {
            return false;
        }

        public override void Log(string message, string fileName, string callerName, int callerLine)
        { }

        public override void LogCall(string message, string fileName, string callerName, int callerLine)
        { }

        public override void Indent()
        { }

        public override void Unindent()
        { }

        #endregion

        public static readonly TraceClient Instance = new DefaultTraceClient();
    }
}
