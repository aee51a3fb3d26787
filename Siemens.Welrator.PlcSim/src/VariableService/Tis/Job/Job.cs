/*
 * Wraps one downloaded job. Disposing it passes cleanup to its RemoteObjectManager, and SetCredits
 * grants notification credit through its CreditSetter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.PlcSim.VariableService.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Job
{
    public class Job : IDisposable
    {
        readonly CreditSetter CreditSetter;
        readonly RemoteObjectManager RemoteObjectManager;
        internal Job(
            RemoteObjectManager remoteObjectManager, 
            CreditSetter creditSetter
        ) { RemoteObjectManager = remoteObjectManager; CreditSetter = creditSetter; }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Not finalizable.")]
        public void Dispose()
        {
            RemoteObjectManager.Dispose();
        }

        public void SetCredits()
        {
            // Grants one notification credit per call; monitor jobs call this once, right after
            // they are created.
            CreditSetter.SetNotificationCredits(1);
        }
    }
}
