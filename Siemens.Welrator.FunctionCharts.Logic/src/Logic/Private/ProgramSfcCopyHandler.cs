/*
 * Copy handler for a program SFC domain object. Prepare, unless it only checks or the copy stays
 * in the same target, gathers task dependencies and then the dependencies of each non-deleted
 * sequencer. PostCopy works on the copy: it updates its timestamp except on merges, relinks
 * sequencer loupes when block types were renamed during the copy, and on moves records the source
 * object as replaced by its copy.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ProgramSfcCopyHandler : CopyObjectHandler
    {
        private readonly DomainObject m_Source;

        public ProgramSfcCopyHandler(DomainObject source)
        {
            m_Source = source;
        }

        public override void Prepare(bool checkOnly, DomainCopyContext context)
        {
            // collect Task references

            if (!checkOnly && !context.InSameTarget)
            {
                // Check-only runs and copies inside the same target add nothing to the context's
                // dependencies.
                ProgramCfcCopyHandler.CollectTaskDependencies(m_Source.CoreObject, context);
                CollectDependencies(m_Source.CoreObject, context.AddDependency);
            }
        }

        public override IEsResult PostCopy(DomainCopyContext context)
        {
            // The variable holds the copied ProgramSfc that GetCopy maps m_Source to, not the
            // source object itself.
            ProgramSfc source = (ProgramSfc)context.GetCopy(m_Source);
            if (context.Operation != HookCallContext.AimObjectMerge)
            {
                source.UpdateTimestamp();
            }

            // Non-empty only when block types were renamed during this copy; then every
            // non-deleted sequencer of the copy gets its loupes relinked.
            var renamedTypeMapping = BlockTypeCopyResolver.GetRenamedTypeMapping(context);
            if (renamedTypeMapping.Count > 0)
            {
                using (ICoreObjectCollection sequencers = source.CoreObject.GetLinkedObjects(
                           SfcData.Sequencers, GetLinkedObjectsFlags.ExcludeDeleted))
                {
                    foreach (ICoreObject sequencer in sequencers)
                    {
                        SequencerCopyHandler.RelinkLoupesToRenamedTypes(sequencer, renamedTypeMapping);
                    }
                }
            }

            if (context.IsMove)
            {
                // On a move the replacement tracker learns that the source object is replaced by
                // its copy.
                source.Factory.ReplacementTracker.RecordReplacement(m_Source, source);
            }

            return EsResult.OK;
        }

        /// <summary>
        /// Static entry point for collecting the dependencies of an SFC core object; it hands each
        /// non-deleted sequencer to SequencerCopyHandler.
        /// </summary>
        public static void CollectDependencies(ICoreObject sfc, System.Action<object> addDependency)
        {
            using (ICoreObjectCollection sequencers = sfc.GetLinkedObjects(
                       SfcData.Sequencers, GetLinkedObjectsFlags.ExcludeDeleted))
            {
                foreach (ICoreObject sequencer in sequencers)
                {
                    SequencerCopyHandler.CollectDependencies(sequencer, addDependency);
                }
            }
        }
    }
}
