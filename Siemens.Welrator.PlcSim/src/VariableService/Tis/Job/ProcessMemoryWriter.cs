/*
 * Writes byte values to process memory addresses through a short-lived modify job, then reports
 * the modifications to ModificationEventSource.
 */
using System.Collections.Generic;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Job
{
   public class ProcessMemoryWriter
   {
      private readonly TisJobFactory TisJobFactory;
      private readonly ModificationEventSource ModificationEventSource;

      public ProcessMemoryWriter(TisJobFactory tisJobFactory, ModificationEventSource modificationEventSource)
      {
         TisJobFactory = tisJobFactory;
         ModificationEventSource = modificationEventSource;
      }

      public void Write(Dictionary<Address, byte[]> modifications)
      {
         // NotAuthenticatedException and OmsException are swallowed, so a failed write is silent
         // to the caller.
         try
         {
            using (var job = TisJobFactory.CreateModifyJob(() => { }, modifications))
            {
               if (job == null) return;
               job.SetCredits();
               // Listeners are notified only after SetCredits returns; if it throws, nothing is
               // notified.
               ModificationEventSource.Notify(modifications);
            }
         }
         catch (NotAuthenticatedException)
         {
         }
         catch (OmsException)
         {
         }
      }
   }
}
