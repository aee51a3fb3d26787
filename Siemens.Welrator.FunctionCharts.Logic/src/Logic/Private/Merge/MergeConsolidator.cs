/*
 * Links a merge to the consolidation job queue. Before the merge it loads the
 * ConsolidationJobService of the target's working context, opens its queue and returns the service
 * as the merge annotation. After the merge it runs the queued jobs inside one write context and
 * commits it. Any exception is logged with its type, message and stack, then rethrown.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge;

using System;
using Siemens.Automation.Multiuser.Merging;
using Siemens.Welrator.FunctionCharts.Logic.Common;

internal sealed class MergeConsolidator : AbstractDlcBase, IMergeConsolidator
{
    MergeConsolidator()
    {
    }

    public object AnnotateBeforeMerge(ObjectPair[] pairs, MergeContext context)
    {
      var jobs = Tools.LoadDlc<ConsolidationJobService>(context.Target.WorkingContext, ConsolidationJobService.DlcId);
      // InitJobs throws if a queue is already open, so a second AnnotateBeforeMerge on the same
      // working context fails until the earlier queue has been executed.
      jobs.InitJobs();

      return jobs;
    }

    public void ConsolidateAfterMerge(object annotation, MergeContext context)
    {
      try
      {
        Tracer.Info.Log("Merge-Consolidation");

        var jobs = (ConsolidationJobService)annotation;

        // ExecuteJobs clears the queue when it finishes, so an annotation whose jobs have already
        // run skips the write context entirely.
        if (jobs.IsEnabled)
        {
          var monitor = OperationMonitor.Load(jobs.WorkingContext);

          using (var writeContext = monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck |
                                                              OperationConstraints.SkipEditCheck |
                                                              OperationConstraints.Merge))
          {
            jobs.ExecuteJobs();
            // Commit is reached only after every job has run; a job that throws skips Commit and
            // goes straight to the catch below.
            writeContext.Commit();
          }
        }

        Tracer.Info.Log("Merge-Consolidation finished");
      }
      catch (Exception e)
      {
        Tracer.Error.LogFormat($"Merge (Consolidation) aborted with exception: {e.GetType().FullName}; {e.Message}");
        Tracer.Error.LogFormat($"Exception call stack: {e.StackTrace}");
        throw;
      }
    }
}
