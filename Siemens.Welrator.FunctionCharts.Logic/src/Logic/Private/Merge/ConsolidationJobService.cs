namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge;

using System;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Common;

/// <summary>
/// Queue of cleanup jobs gathered during a merge. It is enabled only between InitJobs and
/// ExecuteJobs, and calls outside that order throw.
/// </summary>
internal sealed class ConsolidationJobService : AbstractDlcBase
{
    public const string DlcId = "Siemens.Welrator.FunctionCharts.Logic.ConsolidationJobService";
    Queue<Action> m_Jobs;

    ConsolidationJobService()
    {
    }

    public bool IsEnabled => m_Jobs != null;

    public void InitJobs()
    {
      if (m_Jobs != null)
      {
        throw new InvalidOperationException();
      }

      m_Jobs = new Queue<Action>();
    }

    public void AddJob(Action job)
    {
      if (m_Jobs == null)
      {
        throw new InvalidOperationException();
      }

      m_Jobs.Enqueue(job);
    }

    public void ExecuteJobs()
    {
      if (m_Jobs == null)
      {
        throw new InvalidOperationException();
      }

      // Jobs enqueued by a running job also run before the queue is dropped. A job that throws
      // drops the queue too, so the next merge can open a fresh one.
      try
      {
        while (m_Jobs.Count > 0)
        {
          m_Jobs.Dequeue()();
        }
      }
      finally
      {
        m_Jobs = null;
      }
    }
}
