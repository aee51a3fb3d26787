/*
 * Merges a CFC program: it reconciles sink-assigned and source-assigned IO assignments, then the
 * base program content, partitions and wiring chart, and calls the merge hook last. For programs
 * in a new target, it queues a Consolidation job for each cross-target assignment where the
 * program is the sink, and repeats this for nested programs. Two static predicates match the
 * controller's PendingMergeChecker signature and can be passed to it for the edit and creation
 * phases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
    internal sealed class ProgramCfcLogic : ProgramLogic
    {
        private const int SourceAssignedIOAssignmentsRelation = 10501;
        private const int SinkAssignedIOAssignmentsRelation = 10502;
        private const int CfcToCfcPartitionRelation = 10505;
        private const int CfcPartitionTypeRef = 13;

        public ProgramCfcLogic(MergeController controller)
            : base(controller)
        {
        }

        public override void ReconcileContent(Program source, Program destination)
        {
            // Sink-assigned assignments get a creation callback, CreateSinkAssignment.
            Reconcile<IOAssignment>(source.Body, destination.Body,
                SinkAssignedIOAssignmentsRelation, false,
                DeleteObjects,
                ReconcileSinkAssignment,
                CreateSinkAssignment);

            // Source-assigned assignments use DeleteSourceAssignments for deletion and are given
            // no creation callback.
            Reconcile<IOAssignment>(source.Body, destination.Body,
                SourceAssignedIOAssignmentsRelation, false,
                DeleteSourceAssignments,
                ReconcileSourceAssignment);

            // Base content is reconciled after both assignment passes; partitions and the wiring
            // chart follow it.
            base.ReconcileContent(source, destination);
            ReconcilePartitions(source.Body, destination.Body);

            // The wiring chart logic receives this instance along with the controller.
            new WiringChartLogic(m_Controller, this).Reconcile(source.Body, destination.Body);
            // The hook runs only after all content of the program has been reconciled.
            CallMergeHook(source, destination);
        }

        protected override void ReconcileInNewTarget(IEnumerable<ICoreObject> sourceObjects)
        {
            foreach (var coreObject in sourceObjects)
            {
                var microObject = DataHelper.ToMicroObject(coreObject);
                // Each cross-target assignment with this program as sink becomes a Consolidation
                // job, so it is handed to the consolidation service instead of running in
                // ExecuteLocalJobs.
                foreach (var assignment in Environment.GetCrossTargetAssignments(microObject, MicroModel.ProgramCfcData.Relations.IOAssignmentsAsSink))
                {
                    var ioAssignment = DomainFactory.Map<IOAssignment>(assignment);
                    m_Controller.AddJob(MergeController.Phase.Consolidation, new AssignmentLogic(m_Controller, ioAssignment).Create);
                }
                // TryGetLinkedObjects can return null, hence the check; only links in the root
                // domain are followed when collecting nested programs.
                using (var nestedPrograms = coreObject.TryGetLinkedObjects(CoreModel.ProgramCfcData.NestedPrograms, Automation.ObjectFrame.GetLinkedObjectsFlags.LinksInRootDomainOnly))
                {
                    if (nestedPrograms != null)
                        ReconcileInNewTarget(nestedPrograms.Cast<ICoreObject>());
                }
            }
        }

        /// <summary>
        /// Ignores both arguments, so every edited or created marked object counts as pending.
        /// </summary>
        public static bool HasPendingMergeInEditPhase(ICoreObject markedObject, bool isCreated)
        {
            return true;
        }

        public static bool HasPendingMergeInCreationPhase(ICoreObject markedObject, bool isCreated)
        {
            // Created objects are always pending. An edited object is pending unless its type is
            // the CFC program type. For example, an edited CFC program gives false, while an
            // edited object of another type gives true.
            return isCreated || markedObject.GetObjectType().Id != CoreModel.ProgramCfcData.TypeId;
        }

        private void ReconcilePartitions(DomainObject sourceParent, DomainObject destinationParent)
        {
            Reconcile<CfcPartition>(sourceParent, destinationParent,
                CfcToCfcPartitionRelation, false,
                DeleteObjects,
                ReconcileAttributes,
                (source, index) =>
                {
                    // Unlike the IO variable copy, no Index is set, and creation happens
                    // immediately rather than in a queued job.
                    var create = new ObjectParams(CfcPartitionTypeRef);
                    InitAttributes(source, create);
                    // The created partition takes the source's local id as its InstanceId.
                    var creator = new DomainCreator(false, HookCallContext.Merge) { InstanceId = source.MicroObject.LocalId };
                    var result = creator.CreateInstance(destinationParent, create);
                    m_Controller.ThrowOnError(result);
                });
        }
    }
}
