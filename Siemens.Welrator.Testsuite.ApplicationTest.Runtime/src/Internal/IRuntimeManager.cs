/*
 * Contract for driving one simulated PLC instance: power it on in a run mode, download a project
 * to it, update its tag list, and shut it down, each reporting success as a bool.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Simulation.Runtime;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;
using System.Collections.Generic;
using System.Threading;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Internal
{
    internal interface IRuntimeManager
    {
        IInstance PlcInstance { get; }

        bool PowerOn(RunMode executionMode);

        bool DoDownload(Automation.Basics.IWorkingContext workingContext, IBrowsable plcBrowsable);

        bool UpdateTagList(IList<string> dbCollection);

        AutoResetEvent ResetEvent { get; set; }

        bool Dispose();
    }
}
