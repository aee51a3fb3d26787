using System;
using System.Runtime.CompilerServices;

namespace Siemens.Welrator.FunctionCharts.Logic.Tracing
{
    internal static class DcsTraceClientFactory
    {
        /// <summary>
        /// Set after the first failed load. Later calls return null at once instead of retrying, so
        /// the failure is paid for only once.
        /// </summary>
        private static bool s_LoadFailed;

        /// <summary>
        /// Returns null when the tracer cannot be loaded. Exceptions other than the three caught
        /// below still propagate.
        /// </summary>
        public static TraceClient CreateTracer(string subsystem, string module, TraceLevel level, string flag)
        {
            if (!s_LoadFailed)
            {
                try
                {
                    return LoadTracer(subsystem, module, level, flag);
                }
                catch (System.IO.IOException)
                { }
                catch (System.TypeLoadException)
                { }
                catch (System.TypeInitializationException)
                { }
                // Reached only after one of the catches above has run.
                s_LoadFailed = true;
            }
            return null;
        }

        // Do not inline the following method. The virtual method call inside LoadTracer() may trigger the loading of the DcsTraceClient type
        // and thus the loading of DCS.Tracing.dll which could possibly be missing. Encapsulating the following method kindly in a try-catch is
        // not sufficient because the jitter tries to load DCS.Tracing.dll already when first jitting the LoadTracer() method.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TraceClient LoadTracer(string subsystem, string module, TraceLevel level, string flag)
        {
            return new DcsTraceClient(subsystem, module, level, flag);
        }
    }
}
