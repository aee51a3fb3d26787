/*
 * Passes Dispose and SetCredits to every job of a monitor request, in list order. The group keeps
 * a reference to the list it is given rather than a copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Job
{
    public class MonitorJobGroup : IDisposable
    {
        readonly List<Job> Jobs;

        public MonitorJobGroup(List<Job> jobs) { Jobs = jobs; }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Not finalizable.")]
        public void Dispose()
        {
            foreach (var job in Jobs) job.Dispose();
        }

        public void SetCredits()
        {
            foreach (var job in Jobs) job.SetCredits();
        }
    }
}
