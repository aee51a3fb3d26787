using System.Collections.Generic;

using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    /// <summary>
    /// small wrapper around internal Trace functionality. methodname is always written into Tracer.
    /// </summary>
    public class Trace
    {
        /// <summary>
        /// the trace logic name for DCCAdapter.
        /// </summary>
        public const string s_TracerLogic = @"Siemens.MC.Drives.Dcc";

        #region Members

        private readonly Siemens.Automation.CommonTrace.TraceIntegrationDotNet.ITrace m_Trace;

        /// <summary>
        /// stores the different created trace objects indexed by logic name for performance
        /// </summary>
        private static Dictionary<string, Trace> s_Tracers = new Dictionary<string, Trace>();

        #endregion

        #region Methods

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="traceService"></param>
        private Trace(string traceService)
        {
            m_Trace = Siemens.Automation.CommonTrace.TraceIntegrationDotNet.TraceManager.Instance.CreateTracer(traceService);
        }

        /// <summary>
        /// get static object instance
        /// Service object is the service name given for tracing for DCCAdapter.
        /// </summary>
        /// <param name="traceService">service for which the traces are made</param>
        /// <returns></returns>
        public static Trace GetTrace(string traceService)
        {
            if (s_Tracers.ContainsKey(traceService))
            {
                return s_Tracers[traceService];
            }
            else
            {
                Trace tracer = new Trace(traceService);
                s_Tracers.Add(traceService, tracer);
                return tracer;
            }
        }

        /// <summary>
        /// method to be used for all internal traces
        /// </summary>
        /// <param name="method"></param>
        /// <param name="message"></param>
        /// <param name="args"></param>
        public void TraceError(string method, string message, params object[] args)
        {
            if (m_Trace.IsErrorAllowed)
            {
                m_Trace.Error(method, message, args);
            }
        }

        #endregion


    }
}
