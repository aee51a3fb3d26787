/*
 * Copy handler for SFC elements: steps, transitions, jumps and the structure elements that contain
 * them. Prepare walks the source depth first; across targets it gathers the types called from step
 * and transition loupes, on a move within one sequencer it remembers the jumps targeting each step
 * by its visit index, and it keeps jumps for relinking or, on merges from elsewhere, records them
 * as external references. PostCopy walks the copy in the same order, copies each loupe into the
 * copy's sequencer, renames elements unless they moved within their sequencer, and restores lost
 * jump targets. Restore then points the remembered jumps at the copied steps.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.MicroFrame.Util;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class SfcElementCopyHandler : CopyObjectHandler
    {
        private readonly DomainObject m_Source;

        /// <summary>
        /// Jumps collected in depth-first order when the source lives in the destination sequencer;
        /// PostCopy pairs them with the copied jumps by position.
        /// </summary>
        private readonly List<IMicroObject> m_SourceJumps;
        /// <summary>
        /// Keys are the depth-first visit index of each step in the source, values the jumps that
        /// targeted it; filled only on moves within the same sequencer.
        /// </summary>
        private readonly Dictionary<int, List<IMicroObject>> m_JumpsToRestore;

        public SfcElementCopyHandler(DomainObject source)
        {
            m_Source = source;

            m_SourceJumps = new List<IMicroObject>();
            m_JumpsToRestore = new Dictionary<int, List<IMicroObject>>();
        }

        public override void Prepare(bool checkOnly, DomainCopyContext context)
        {
            if (checkOnly)
            {
                return;
            }

            // Within the same SFC, the move allows copying invalid language => avoid gathering dependencies
            if (context.InSameTarget && !IsInSameSequencer(context)) 
            {
                // Same target but another sequencer: besides dependencies, jump collection and
                // merge references are skipped too.
                return;
            }

            // Counts steps in visit order; Restore recounts the copy the same way, so both walks
            // must reach the steps in the same sequence for the keys to match.
            int stepIndex = 0;

            m_Source.MicroObject.DepthFirstSearch(obj =>
            {
                var typeId = obj.GetObjectType().Id;
                if (typeId == StepData.TypeId)
                {
                    if (!context.InSameTarget)
                    {
                        // Only a copy into another target gathers the types called from the step's
                        // three loupes as dependencies.
                        CollectLoupeDependencies(obj, StepData.Attributes.InitializationLoupe, context);
                        CollectLoupeDependencies(obj, StepData.Attributes.ProcessingLoupe, context);
                        CollectLoupeDependencies(obj, StepData.Attributes.TerminationLoupe, context);
                    }
                    else if (IsMoveInSameSequencer(context))
                    {
                        // The incoming jumps are copied into a new list before the linked
                        // collection is disposed, so the stored list outlives the using block.
                        using (IMicroObjectCollection targetingJumps = obj.TryGetLinkedObjects(StepData.Relations.TargetingJumps))
                        {
                            if (targetingJumps != null)
                            {
                                // Dictionary.Add throws on a repeated key, but stepIndex rises by
                                // one per step, so each key is new.
                                m_JumpsToRestore.Add(stepIndex, new List<IMicroObject>(targetingJumps));
                            }
                        }
                    }

                    // Incremented for every step, including those that stored no jumps, so indices
                    // stay aligned with the count in Restore.
                    stepIndex++;
                    return false;
                }

                if (typeId == TransitionData.TypeId)
                {
                    if (!context.InSameTarget)
                    {
                        CollectLoupeDependencies(obj, TransitionData.Attributes.ConditionLoupe, context);
                    }
                    return false;
                }

                if (typeId == JumpData.TypeId)
                {
                    // Jumps are kept by reference only when the element lives in the destination
                    // sequencer; otherwise a merge records each jump as a merge reference, and
                    // ExternalReferences may be null, in which case nothing is recorded.
                    if (IsInSameSequencer(context))
                    {
                        m_SourceJumps.Add(obj);
                    }
                    else if (context.Operation == HookCallContext.AimObjectMerge)
                    {
                        context.ExternalReferences?.Add(new MergeReference(obj.MapTo<Jump>(true)));
                    }
                    return true;
                }

                // hierarchical structure elements
                return true;
            });
        }

        public override IEsResult PostCopy(DomainCopyContext context)
        {
            // Mapping of renamed block types; when empty, copied loupes keep their type links.
            var renameMapping = BlockTypeCopyResolver.GetRenamedTypeMapping(context);

            var target = context.GetCopy(m_Source);
            // Position in m_SourceJumps: the n-th jump visited in the copy is paired with the n-th
            // jump collected from the source, e.g. the third copied jump reads its target from
            // m_SourceJumps[2].
            int jumpIndex = 0;

            target.MicroObject.DepthFirstSearch(obj =>
            {
                var typeId = obj.GetObjectType().Id;
                if (typeId == StepData.TypeId)
                {
                    // Each loupe is found through the source sequencer and the copied parent,
                    // copied into the copy's sequencer and aggregated under that parent.
                    CopyLoupe(SourceSequencer, obj, StepData.Attributes.InitializationLoupe, context, renameMapping);
                    CopyLoupe(SourceSequencer, obj, StepData.Attributes.ProcessingLoupe, context, renameMapping);
                    CopyLoupe(SourceSequencer, obj, StepData.Attributes.TerminationLoupe, context, renameMapping);

                    // Moves within the same sequencer keep their names; every other copy gives
                    // each step and transition a unique name.
                    if (!IsMoveInSameSequencer(context))
                    {
                        MakeUniqueName(obj);
                    }
                    return false;
                }

                if (typeId == TransitionData.TypeId)
                {
                    CopyLoupe(SourceSequencer, obj, TransitionData.Attributes.ConditionLoupe, context, renameMapping);

                    if (!IsMoveInSameSequencer(context))
                    {
                        MakeUniqueName(obj);
                    }
                    return false;
                }

                if (typeId == JumpData.TypeId)
                {
                    // A target step is linked only when source jumps were collected and the copied
                    // jump has no target; it then takes the target of the source jump at the same
                    // position, if that one has one.
                    if (m_SourceJumps.Count > 0)
                    {
                        IMicroObject jumpLinkedStep = obj.GetLinkedObject(JumpData.Relations.TargetStep);
                        if (jumpLinkedStep == null)
                        {
                            // restore jump target link
                            IMicroObject sourceJumpLinkedStep = m_SourceJumps[jumpIndex].GetLinkedObject(JumpData.Relations.TargetStep);
                            if (sourceJumpLinkedStep != null)
                            {
                                obj.AddLink(JumpData.Relations.TargetStep, sourceJumpLinkedStep);
                            }
                        }
                    }

                    // Advanced for every jump, whether or not it needed a link, to keep the
                    // pairing with m_SourceJumps.
                    jumpIndex++;
                    return true;
                }

                // hierarchical structure elements
                return true;
            });

            return EsResult.OK;
        }

        public override void Restore(DomainCopyContext context)
        {
            // Only moves within the same sequencer fill m_JumpsToRestore, so every other copy
            // skips the walk.
            if (m_JumpsToRestore.Count > 0)
            {
                var target = context.GetCopy(m_Source);
                int stepIndex = 0;

                target.MicroObject.DepthFirstSearch(obj =>
                {
                    if (obj.GetObjectType().Id == StepData.TypeId)
                    {
                        // Looked up by the step's visit index, which equals the index Prepare gave
                        // the same step; a null result means nothing to restore.
                        List<IMicroObject> targetingJumps = m_JumpsToRestore.GetValue(stepIndex);
                        if (targetingJumps != null)
                        {
                            Step targetStep = obj.MapTo<Step>(true);
                            foreach (IMicroObject targetingJump in targetingJumps)
                            {
                                if (targetingJump.IsDeleted)
                                {
                                    // jumps targeting deleted steps are deleted
                                    continue;
                                }

                                Jump jump = targetingJump.MapTo<Jump>(true);
                                // Each remaining jump is pointed at the copied step; a failure
                                // doesn't stop the loop but adds a JumpNotCopied result naming the
                                // step.
                                var result = jump.SetTargetStep(false, targetStep, context.Operation);
                                if (!result.IsOK)
                                {
                                    context.Result.Add(new EsResult(ResultCode.JumpNotCopied, targetStep.Name));
                                }
                            }
                        }

                        stepIndex++;
                        return false;
                    }
                    return true;
                });
            }
        }

        private bool IsInSameSequencer(DomainCopyContext context)
        {
            // An element counts as in the same sequencer when the host of its micro object equals
            // the host of the destination root's micro object.
            return SourceSequencer.Equals(context.DestinationRoot.MicroObject.Host);
        }

        private bool IsMoveInSameSequencer(DomainCopyContext context)
        {
            return context.IsMove && IsInSameSequencer(context);
        }

        /// <summary>
        /// Adds the type org unit of each call statement in the loupe as a dependency; other
        /// statements are ignored.
        /// </summary>
        public static void CollectLoupeDependencies(ICoreObject loupe, Action<object> addDependency)
        {
            IMicroObject microObject = DataHelper.ToMicroObject(loupe);

            using (IMicroObjectCollection statements = microObject.GetLinkedObjects(LoupeData.Relations.Statements))
            {
                foreach (IMicroObject statement in statements)
                {
                    if (statement.IsTypeOf(CallData.TypeId))
                    {
                        ICoreObject typeOrgUnit = VariableRootLoupe.GetTypeOrgUnit(statement);
                        addDependency(typeOrgUnit);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces in place each linked type org unit that is a key in the mapping with its mapped
        /// value; null entries and unmapped types stay as they are.
        /// </summary>
        public static void RelinkLoupeToRenamedTypes(ICoreObject loupe, Dictionary<ICoreObject, ICoreObject> renameMapping)
        {
            using (ICoreObjectCollection typeOrgUnits = loupe.GetLinkedObjects(CoreModel.LoupeData.TypeOrganizationUnits))
            {
                for (int i = 0; i < typeOrgUnits.Count; i++)
                {
                    ICoreObject typeOrgUnit = typeOrgUnits[i];
                    if (typeOrgUnit != null && renameMapping.TryGetValue(typeOrgUnit, out var newTypeOrgUnit))
                    {
                        typeOrgUnits[i] = newTypeOrgUnit;
                    }
                }
            }
        }

        /// <summary>
        /// Core object hosting the source micro object; it serves as the sequencer holding the
        /// source loupes.
        /// </summary>
        private ICoreObject SourceSequencer => m_Source.MicroObject.Host;

        private static void CollectLoupeDependencies(IMicroObject sourceParent, MicroAttributeId aggregationId, DomainCopyContext context)
        {
            // An aggregation with no loupe adds nothing.
            ICoreObject sourceLoupe = Loupe.GetCoreObject(sourceParent.Host, sourceParent, aggregationId);
            if (sourceLoupe != null)
            {
                CollectLoupeDependencies(sourceLoupe, context.AddDependency);
            }
        }

        private static void CopyLoupe(ICoreObject sourceSequencer, IMicroObject copiedParent, MicroAttributeId aggregationId, DomainCopyContext context,
            Dictionary<ICoreObject, ICoreObject> renameMapping)
        {
            // The source sequencer and the copied parent locate the loupe to copy; a parent
            // without one is left unchanged.
            ICoreObject sourceLoupe = Loupe.GetCoreObject(sourceSequencer, copiedParent, aggregationId);
            if (sourceLoupe != null)
            {
                ICoreObject targetSequencer = copiedParent.Host;

                // The loupe is copied into the copy's sequencer under its Loupes relation, with
                // transient objects included and the copy context handed along.
                CopyParams parameters = new CopyParams(targetSequencer);
                parameters.Add(sourceLoupe, CoreModel.SequencerData.Loupes);
                parameters.CopyTransientObjects = true;
                parameters.CustomHandleObject = context;

                // Only one source is passed, so the first element of the result is the copied
                // loupe.
                ICoreObject targetLoupe = CopyHelper.SafeQuickCopyObjects(parameters)[0];
                using (ICoreObjectCollection loupes = targetSequencer.GetLinkedObjects(CoreModel.SequencerData.Loupes))
                {
                    // The index passed is the last position in the sequencer's Loupes, where the
                    // copy is taken to be, e.g. 4 loupes give index 3.
                    Loupe.SetAggregation(copiedParent, aggregationId, targetLoupe, loupes.Count - 1);
                }

                Loupe.OnCopy(sourceLoupe, targetLoupe, context);

                if (renameMapping.Count > 0)
                {
                    RelinkLoupeToRenamedTypes(targetLoupe, renameMapping);
                }
            }
        }

        private static void MakeUniqueName(IMicroObject element)
        {
            // fix name before move so that the target loupe and the source loupe have a unique name
            // in the same target until the source loupe is removed
            DomainObject domainElement = element.MapTo<DomainObject>(true);
            DomainAttribute nameAttribute = domainElement.Implementation.GetAttribute(DomainObjectIds.Common.Attributes.Name);
            nameAttribute.DataAccess.SetUniqueValue(domainElement, null);
        }
    }
}
