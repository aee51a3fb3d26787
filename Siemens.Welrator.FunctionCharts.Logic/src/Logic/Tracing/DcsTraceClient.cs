/*
 * Adapts TraceClient onto a tracer obtained from DcsTraceManager for a subsystem and module. The
 * constructor converts the requested level to a severity once and keeps the flag, and IsActive and
 * Log both use these fixed values, so each instance writes at a single severity. LogCall always
 * writes at call severity, and indentation is not supported.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Security.Principal;
using DcsSeverity = Siemens.Welrator.Dcs.Common.Tracing.Managed.API.Severity;
using DcsTrace = Siemens.Welrator.Dcs.Common.Tracing.Managed.API.ITrace;
using DcsTraceManager = Siemens.Welrator.Dcs.Common.Tracing.Managed.API.TraceManager;

namespace Siemens.Welrator.FunctionCharts.Logic.Tracing
{
    internal sealed class DcsTraceClient : TraceClient
    {
        private readonly DcsTrace m_Trace;
        private readonly DcsSeverity m_Severity;
        private readonly string m_Flag;

        public DcsTraceClient(string subsystem, string module, TraceLevel level, string flag)
        {
            // The tracer is fetched once per instance and reused for every message.
            m_Trace = DcsTraceManager.GetTracer(subsystem, module);
            m_Severity = ConvertTraceLevel(level);
            m_Flag = flag;
        }

        #region ITrace Members

        public override bool IsActive()
        {
            return m_Trace.IsTraceActive(m_Severity, m_Flag);
        }

        public override void Log(string message, string fileName, string callerName, int callerLine)
        {
            // Dispatch is on the severity stored at construction, not per message; a client
            // created with TraceLevel.Error sends every Log message to TraceError.
            switch (m_Severity)
            {
                case DcsSeverity.Fatal:
                    m_Trace.TraceFatal(message, m_Flag, fileName, callerName, callerLine);
                    break;

                case DcsSeverity.Error:
                    m_Trace.TraceError(message, m_Flag, fileName, callerName, callerLine);
                    break;

                case DcsSeverity.Warning:
                    m_Trace.TraceWarning(message, m_Flag, fileName, callerName, callerLine);
                    break;

                case DcsSeverity.Info:
                    m_Trace.TraceInfo(message, m_Flag, fileName, callerName, callerLine);
                    break;

                case DcsSeverity.Verbose:
                    m_Trace.TraceVerbose(message, m_Flag, fileName, callerName, callerLine);
                    break;

                case DcsSeverity.Debug:
                    m_Trace.TraceDebug(message, m_Flag, fileName, callerName, callerLine);
                    break;

                case DcsSeverity.Call:
                    m_Trace.TraceCall(message, m_Flag, fileName, callerName, callerLine);
                    break;

                // ConvertTraceLevel only produces the seven handled severities, so this branch
                // writes nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// Ignores the configured severity and always writes at call severity.
        /// </summary>
        public override void LogCall(string message, string fileName, string callerName, int callerLine)
        {
            m_Trace.TraceCall(message, m_Flag, fileName, callerName, callerLine);
        }

        public override void Indent()
        {
            // not supported
        }

        public override void Unindent()
        {
            // not supported
        }

        #endregion

        /// <summary>
        /// Maps each level one to one; any unrecognized level falls back to Warning.
        /// </summary>
        private static DcsSeverity ConvertTraceLevel(TraceLevel level)
        {
            switch (level)
            {
                case TraceLevel.Fatal:
                    return DcsSeverity.Fatal;

                case TraceLevel.Error:
                    return DcsSeverity.Error;

                case TraceLevel.Warning:
                    return DcsSeverity.Warning;

                case TraceLevel.Info:
                    return DcsSeverity.Info;

                case TraceLevel.Verbose:
                    return DcsSeverity.Verbose;

                case TraceLevel.Debug:
                    return DcsSeverity.Debug;

                case TraceLevel.Call:
                    return DcsSeverity.Call;

                default:
                    return DcsSeverity.Warning;
            }
        }
    }
}
