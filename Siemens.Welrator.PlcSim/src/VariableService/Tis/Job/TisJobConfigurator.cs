/*
 * Names jobs from a static counter shared by all instances, e.g. Sim Job 0, and writes trigger and
 * request to the job's two attributes in one call.
 */
using Siemens.Automation.OMSPlus.IDs;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Job
{
   public class TisJobConfigurator
   {
      private static int JobCount;

      internal void Configure(Object job, Value trigger, Value request)
      {
         job.Name = "Sim Job " + JobCount++;
         OmsErrorChecker.Check(job.SetMultiVariables(new[] {new Aid(2694), new Aid(2693)}, new[] {trigger, request}));
      }
   }
}
