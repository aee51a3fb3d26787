/*
 * Operating modes a simulated PLC can run in: a default mode, single stepping, or time-span
 * synchronized running.
 */
using Siemens.Welrator.Simulation.Runtime;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Download;
using Siemens.Automation.Basics.Browsing;


namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Internal
{
    /// <summary>
    /// Operating mode of the simulated plc.
    /// </summary>
    internal enum PlcSimMode
    {
        /// <summary>
        /// Default is value 0, so SingleStep here is 1 while RunMode.SingleStep is 0; mapping
        /// between the two enums by number shifts the mode.
        /// </summary>
        Default,
        SingleStep,
        TimespanSynchronized
    }
}
