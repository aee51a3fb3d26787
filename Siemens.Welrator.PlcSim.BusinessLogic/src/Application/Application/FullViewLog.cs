/*
 * Defines a log written to PlcSimFullViewServiceLog.txt; each new instance registers itself as a
 * singleton on construction.
 */
using Siemens.Welrator.PlcSim.Common;
using PlcSim.Interproc;

namespace Siemens.Welrator.PlcSim.Application.Application
{
    /// <summary>
    ///     FullView log file
    /// </summary>
    public class FullViewLog : global::PlcSim.Interproc.Log
    {
        public FullViewLog() : base("PlcSimFullViewServiceLog.txt") =>
            this.RegisterSingleton();
    }
}
