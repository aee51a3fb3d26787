/*
 * Coordinates one merge run against a target working context, loading the destination frame,
 * broker and consolidation job service from that context. Merge logic classes queue jobs by phase:
 * Create and LocalReference jobs are held in local queues that exist only between AcceptLocalJobs
 * and ExecuteLocalJobs, while Consolidation jobs go straight to the consolidation service.
 * ExecuteLocalJobs drains every Create job before any LocalReference job. The controller also
 * records resolved dependencies and reports errors and warnings against the nearest ancestor that
 * belongs to the merge set. ThrowOnError turns a failed result into a logged MergeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Automation.Multiuser.Merging;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
    internal sealed class MergeController
    {
        private readonly MergeContext m_MergeContext;
        private readonly FunctionChartsFrame m_DestinationFrame;
        private readonly TargetBroker m_DestinationBroker;
        private readonly ConsolidationJobService m_ConsolidationJobService;
        private readonly PendingMergeChecker m_PendingMergeChecker;
        /// <summary>
        /// Both queues are null until AcceptLocalJobs runs and become null again after
        /// ExecuteLocalJobs, so AddJob for a local phase must fall between those two calls.
        /// </summary>
        private Queue<Action> m_CreateJobs;
        private Queue<Action> m_LocalReferenceJobs;
        /// <summary>
        /// Created on the first SetResolvedDependency; null means nothing has been recorded yet.
        /// </summary>
        private HashSet<object> m_ResolvedDependencies;

        /// <summary>
        /// pendingMergeChecker may be omitted, in which case HasPendingMerge reports false for
        /// every object.
        /// </summary>
        public MergeController(MergeContext context, PendingMergeChecker pendingMergeChecker = null)
        {
            m_MergeContext = context;
            m_DestinationFrame = FunctionChartsFrame.Load(context.Target.WorkingContext);
            m_DestinationBroker = TargetBroker.Load(context.Target.WorkingContext);
            m_ConsolidationJobService = Tools.LoadDlc<ConsolidationJobService>(context.Target.WorkingContext, "Siemens.Welrator.FunctionCharts.Logic.ConsolidationJobService");
            m_PendingMergeChecker = pendingMergeChecker;
        }

        #region Public Members

        /// <summary>
        /// isCreated is true when the object is in the merge set's creations and false when it is
        /// an edit.
        /// </summary>
        public delegate bool PendingMergeChecker(ICoreObject markedObject, bool isCreated);

        public enum Phase
        {
            None,
            Create,
            LocalReference,
            Consolidation
        }

        public MergeContext MergeContext => m_MergeContext;
        public FunctionChartsFrame DestinationFrame => m_DestinationFrame;
        public TargetBroker DestinationBroker => m_DestinationBroker;

        public void AcceptLocalJobs()
        {
            // Fresh queues replace any earlier ones, so jobs still waiting in previous queues are
            // dropped.
            m_CreateJobs = new Queue<Action>();
            m_LocalReferenceJobs = new Queue<Action>();
        }

        public void ExecuteLocalJobs()
        {
            // Every Create job runs before any LocalReference job, so reference jobs can use
            // objects that the create phase produced.
            ExecuteJobs(ref m_CreateJobs);
            ExecuteJobs(ref m_LocalReferenceJobs);
        }

        public void AddJob(Phase phase, Action job)
        {
            switch (phase)
            {
                case Phase.Create:
                    m_CreateJobs.Enqueue(job);
                    break;
                case Phase.LocalReference:
                    m_LocalReferenceJobs.Enqueue(job);
                    break;
                // Consolidation jobs bypass the local queues, so ExecuteLocalJobs never runs them.
                case Phase.Consolidation:
                    m_ConsolidationJobService.AddJob(job);
                    break;
                default:
                    // Phase.None and any undefined value are rejected.
                    throw new ArgumentOutOfRangeException(nameof(phase));
            }
        }

        public bool IsDependencyResolved(object dependency)
        {
            // Returns false when nothing has been recorded yet, without creating the set.
            return m_ResolvedDependencies != null && m_ResolvedDependencies.Contains(dependency);
        }

        public void SetResolvedDependency(object dependency)
        {
            if (m_ResolvedDependencies == null)
                m_ResolvedDependencies = new HashSet<object>();
            // Adding the same dependency twice leaves the set unchanged.
            m_ResolvedDependencies.Add(dependency);
        }

        public bool IsEditedOrCreated(ICoreObject coreObject)
        {
            return m_MergeContext.Set.ContainsEdit(coreObject) || m_MergeContext.Set.ContainsCreation(coreObject);
        }

        public bool HasPendingMerge(ICoreObject coreObject)
        {
            if (m_PendingMergeChecker != null)
            {
                // Edits are checked before creations, so an object in both sets reaches the
                // checker with isCreated false.
                if (m_MergeContext.Set.ContainsEdit(coreObject))
                    return m_PendingMergeChecker(coreObject, false);
                if (m_MergeContext.Set.ContainsCreation(coreObject))
                    return m_PendingMergeChecker(coreObject, true);
            }
            return false;
        }

        public string LogCriticalError(Siemens.Welrator.ES.ErrorHandling.IEsResult result, string internalMessage, IEnumerable<object> affectedObjects)
        {
            // An explicit message takes precedence over the text taken from the result, and either
            // is prefixed with "Merge error: ".
            internalMessage = "Merge error: " + (internalMessage ?? EsResultHelper.GetInternalMessage(m_MergeContext.Source.WorkingContext, result));
            Tracer.Error.LogFormat($"{internalMessage}; Location: {affectedObjects}");
            // Falls back to a plain string text built from the internal message when the result
            // provides no multilingual text.
            var message = EsResultHelper.GetMultilingualText(m_MergeContext.Source.WorkingContext, result) ?? Siemens.Automation.Basics.MultilingualTextFactory.CreateStringBased(internalMessage);
            m_MergeContext.Log.CriticalError(message, GetAffectedMarkedObjects(affectedObjects));
            EsResultHelper.ShowFeedbackMessage(result, m_MergeContext.Source.WorkingContext);
            // The prefixed message is returned so ThrowOnError can reuse it as the exception text.
            return internalMessage;
        }

        public void LogWarning(Siemens.Welrator.ES.ErrorHandling.IEsResult result, params object[] affectedObjects)
        {
            var message = EsResultHelper.GetMultilingualText(m_MergeContext.Source.WorkingContext, result);
            m_MergeContext.Log.Warning(message, GetAffectedMarkedObjects(affectedObjects));
            EsResultHelper.ShowFeedbackMessage(result, m_MergeContext.Source.WorkingContext);
        }

        public void ThrowOnError(Siemens.Welrator.ES.ErrorHandling.IEsResult result, object affectedObject = null)
        {
            // A null or OK result returns without logging or throwing.
            if (EsResultHelper.IsNullOrOK(result))
                return;
            // The single object is wrapped in an array; a null object maps to no marked object and
            // is filtered out.
            var message = LogCriticalError(result, null, new[] { affectedObject });
            throw new MergeException(message, result);
        }

        #endregion Public Members

        #region Private Members

        private void ExecuteJobs(ref Queue<Action> jobs)
        {
            // Jobs enqueued into this same queue while it is being drained also run, because the
            // loop continues until the count reaches zero.
            while (jobs.Count > 0)
                jobs.Dequeue()();
            // Passed by ref so the field itself becomes null, which requires AcceptLocalJobs to be
            // called again before the next local jobs are added.
            jobs = null;
        }

        private ICoreObject[] GetAffectedMarkedObjects(IEnumerable<object> affectedObjects)
        {
            // Objects with no ancestor in the merge set are dropped rather than reported as null.
            return affectedObjects.Select(obj => GetAffectedMarkedObject(obj)).Where(obj => obj != null).ToArray();
        }

        private ICoreObject GetAffectedMarkedObject(object affectedObject)
        {
            var obj = Tools.MapToCoreObject(affectedObject);
            // Walks up the parent chain to the first object in the merge set. For example, a child
            // outside the set whose parent is in the set is reported as that parent; if no
            // ancestor is in the set, the result is null.
            for (; obj != null; obj = obj.GetParent())
            {
                if (m_MergeContext.Set.Contains(obj))
                    break;
            }
            return obj;
        }

        #endregion Private Members
    }
}
