using System;
using System.IO;
using System.Reflection;
using Siemens.Automation.Multiuser.Merging;
using Xunit;

namespace FunctionCharts.Tests.Logic
{
    /// <summary>
    /// The merge consolidator (044's DLC, which the platform calls around a merge into the host's project): it opens the
    /// consolidation job queue before the merge and runs the queued jobs after it.
    /// </summary>
    public class MergeConsolidationTests
    {
        private readonly PlatformHost.Host m_Host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));

        /// <summary>Find 62: a merge whose consolidation job throws leaves the next merge a fresh job queue.</summary>
        [Fact]
        public void AMergeAfterAFailedConsolidationOpensAFreshQueue()
        {
            object consolidator = m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.MergeConsolidator");
            var context = new MergeContext(null, new MergeSide(m_Host.WorkingContext, m_Host.Project), null);
            object Invoke(string method, params object[] arguments)
            {
                try { return consolidator.GetType().GetMethod(method).Invoke(consolidator, arguments); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }

            object jobs = Invoke("AnnotateBeforeMerge", new ObjectPair[0], context);
            jobs.GetType().GetMethod("AddJob").Invoke(jobs, new object[] { new Action(() => throw new InvalidOperationException("job failed")) });
            Assert.Equal("job failed", Assert.Throws<InvalidOperationException>(() => Invoke("ConsolidateAfterMerge", jobs, context)).Message);

            jobs = Invoke("AnnotateBeforeMerge", new ObjectPair[0], context);
            bool ran = false;
            jobs.GetType().GetMethod("AddJob").Invoke(jobs, new object[] { new Action(() => ran = true) });
            Invoke("ConsolidateAfterMerge", jobs, context);
            Assert.True(ran);
        }
    }
}
