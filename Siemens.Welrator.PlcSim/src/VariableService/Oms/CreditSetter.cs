/*
 * Pushes notification credits to a remote subscription over the current OMS session, first
 * enabling the job when it is a monitor job. Both writes and a short pause run under the shared
 * OmsLock, so they cannot interleave with other OMS calls that take the same lock.
 */
using System.Threading;
using Siemens.Automation.OMSPlus.IDs;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Oms
{
   internal class CreditSetter
   {
      private readonly bool IsMonitorJob;
      private readonly Rid JobRid;
      private readonly OmsLock Lock;
      private readonly OmsSession Session;
      private readonly Rid SubscriptionReference;

      internal CreditSetter(Rid subscriptionReference, Rid jobRid, bool isMonitorJob)
      {
         Session = Ioc.Resolve<OmsSession>();
         Lock = Ioc.Resolve<OmsLock>();
         SubscriptionReference = subscriptionReference;
         JobRid = jobRid;
         IsMonitorJob = isMonitorJob;
      }

      internal void SetNotificationCredits(byte value)
      {
         lock (Lock.Sync)
         {
            if (IsMonitorJob)
            {
               // Enabling comes before the credit write, so a monitor job is already enabled when
               // its credits are written.
               TryEnableJob();
            }

            TrySetCredits(value);

            // The 10 ms sleep happens inside the lock, so every other caller waiting on
            // OmsLock.Sync is held back at least that long after each credit write.
            Thread.Sleep(10);
         }
      }

      private void TrySetCredits(byte value)
      {
         var unused = -1;
         const byte noOfElements = 1;
         var credits = new Value(value);
         var col_CreditCountAid = new Aid(2711);
         OmsErrorChecker.Check(Session.Current?.SetVariableRemote(SubscriptionReference, col_CreditCountAid, credits,
            noOfElements, ref unused));
      }

      private void TryEnableJob()
      {
         const byte noOfElements = 1;
         var enableValue = new Value(true);
         var unused = -1;
         var col_EnableAid = new Aid(2687);
         OmsErrorChecker.Check(Session.Current?.SetVariableRemote(JobRid, col_EnableAid, enableValue, noOfElements,
            ref unused));
      }
   }
}
