/*
 * Copies or moves a set of domain objects under a destination object. The destination's exact
 * runtime type selects a copy engine, each source's type selects an optional per-object handler,
 * and the dependencies collected during the copy are grouped by type and given to resolvers.
 * Execute validates the parameters and the target systems, and turns a move inside the same root
 * into a plain reorder. Otherwise it runs a weighted progress cascade: delete conflicts, fix the
 * insert position, prepare, dry-run to collect hook objects, resolve dependencies, copy,
 * post-process, run the hook, delete the moved sources and restore. One DomainCopyContext carries
 * the sources, destination, order, index, hook and copy map through every step, and the results
 * are written back into CopyMoveParams at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.TiaPortal.WinEditorLibrary;
using LoupeChart = Siemens.Welrator.FunctionCharts.Logic.Private.LoupeChart;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Domain-object-related copy and move logic, to be used within a domain transaction.
    /// </summary>
    internal static class DomainCopyMove
    {
        #region Copy/Move
        /// <summary>
        /// Looked up by the destination's exact GetType(), so a subclass of a listed type finds no
        /// entry and EvaluateParameters rejects it. Several destination kinds share one engine
        /// class, and the MicroBasedCopyEngine entries differ only in the child type and relation
        /// they pass.
        /// </summary>
        private static readonly Dictionary<Type, Func<DomainCopyContext, CopyEngine>> s_EngineTable = new Dictionary<Type, Func<DomainCopyContext, CopyEngine>>(20)
        {
            { typeof(Resource), c => new ChartCopyEngine(c) },
            { typeof(Declarations), c => new ChartCopyEngine(c) },
            { typeof(ProgramCfc), c => new ChartCopyEngine(c) },
            { typeof(Cfc), c => new ChartCopyEngine(c) },
            { typeof(ProgramSfc), c => new SfcCopyEngine(c) },
            { typeof(Sfc), c => new SfcCopyEngine(c) },
            { typeof(Loupe), c => new LoupeCopyEngine(c) },
            { typeof(LoupeChart), c => new LoupeCopyEngine(c) },
            { typeof(Sequencer), c => new MicroBasedCopyEngine(c, TextBlockData.TypeId, SequencerData.Relations.TextBlocks, 0, 0) },
            { typeof(StepSequence), c => new SfcSequenceCopyEngine(c) },
            { typeof(StepSequenceTransient), c => new SfcSequenceCopyEngine(c) },
            { typeof(TransitionSequence), c => new SfcSequenceCopyEngine(c) },
            { typeof(ParallelBranch), c => new MicroBasedCopyEngine(c, StepSequenceData.TypeId, BranchData.Relations.Sequences, 59501, 59501) },
            { typeof(AlternativeBranch), c => new MicroBasedCopyEngine(c, TransitionSequenceData.TypeId, BranchData.Relations.Sequences, 60501, 60501) },
            { typeof(Loop), c => new MicroBasedCopyEngine(c, TransitionData.TypeId, LoopData.Relations.Transition, 0, 0) },
            { typeof(JumpBranch), c => new JumpBranchCopyEngine(c) },
            { typeof(Jump), c => new MicroBasedCopyEngine(c, TransitionData.TypeId, JumpData.Relations.Transition, 0, 0) }
        };

        /// <summary>
        /// Named methods are used so that the same factory appears as the value for several types;
        /// Execute groups dependencies by this delegate, and equal delegates form one group.
        /// </summary>
        private static CopyDependencyResolver TaskResolverFactory(DomainCopyContext context)
        {
            return new TaskCopyResolver(context);
        }

        /// <summary>
        /// Shared by FunctionBlock and Function in s_DependencyTable, so dependencies of both types
        /// fall into one group and are handled by a single BlockTypeCopyResolver.
        /// </summary>
        private static CopyDependencyResolver BlockTypeResolverFactory(DomainCopyContext context)
        {
            return new BlockTypeCopyResolver(context);
        }

        /// <summary>
        /// Looked up by each source's exact runtime type; a source whose type is not listed gets no
        /// handler and is still copied by the engine.
        /// </summary>
        private static readonly Dictionary<Type, Func<DomainObject, CopyObjectHandler>> s_HandlerTable
            = new Dictionary<Type, Func<DomainObject, CopyObjectHandler>>(20)
        {
            { typeof(TextBlock), source => new TextBlockCopyHandler(source) },
            { typeof(FbInvocationCfc), source => new InvocationCfcCopyHandler(source) },
            { typeof(FcInvocationCfc), source => new InvocationCfcCopyHandler(source) },
            { typeof(ProgramInclusion), source => new ProgramInclusionCopyHandler(source) },
            { typeof(FcInvocationLoupe), source => new InvocationLoupeCopyHandler(source) },
            { typeof(ProgramCfc), source => new ProgramCfcCopyHandler(source) },
            { typeof(ProgramSfc), source => new ProgramSfcCopyHandler(source) },
            { typeof(Sequencer), source => new SequencerCopyHandler(source) },
            { typeof(StepSequence), source => new SfcElementCopyHandler(source) },
            { typeof(StepSequenceTransient), source => new SfcElementCopyHandler(source) },
            { typeof(TransitionSequence), source => new SfcElementCopyHandler(source) },
            { typeof(Step), source => new SfcElementCopyHandler(source) },
            { typeof(Transition), source => new SfcElementCopyHandler(source) },
            { typeof(ParallelBranch), source => new SfcElementCopyHandler(source) },
            { typeof(AlternativeBranch), source => new SfcElementCopyHandler(source) },
            { typeof(Loop), source => new SfcElementCopyHandler(source) },
            { typeof(JumpBranch), source => new SfcElementCopyHandler(source) },
            { typeof(Jump), source => new SfcElementCopyHandler(source) }
        };

        /// <summary>
        /// Maps dependency object types to the factory of the resolver that handles them before the
        /// real copy runs.
        /// </summary>
        private static readonly Dictionary<Type, Func<DomainCopyContext, CopyDependencyResolver>> s_DependencyTable
            = new Dictionary<Type, Func<DomainCopyContext, CopyDependencyResolver>>(3)
        {
            { typeof(Task), TaskResolverFactory },
            { typeof(FunctionBlock), BlockTypeResolverFactory },
            { typeof(Function), BlockTypeResolverFactory }
        };

        /// <summary>
        /// Copies the source object to the destination parent.
        /// If destination is a program or module, a respective FbInvocationCfc or FcInvocationCfc is created.
        /// </summary>
        public static IEsResult Copy(bool checkOnly, CopyMoveParams copyMoveParams)
        {
            // Copy and Move share all logic; only the operation passed to Execute differs, and it
            // controls the same-root reorder, the progress texts and deleting the sources.
            return Execute(checkOnly, HookCallContext.Copy, copyMoveParams);
        }

        /// <summary>
        /// Moves the source object to the destination parent.
        /// If destination is a program or module, a respective FbInvocationCfc or FcInvocationCfc is created.
        /// </summary>
        public static IEsResult Move(bool checkOnly, CopyMoveParams copyMoveParams)
        {
            return Execute(checkOnly, HookCallContext.Move, copyMoveParams);
        }
        #endregion

        #region Implementation
        public static IEsResult Execute(bool checkOnly, HookCallContext operation, CopyMoveParams copyMoveParams)
        {
            if (copyMoveParams == null)
                throw new ArgumentNullException(nameof(copyMoveParams));

            IEsResult result;
            // The context is created before the engine because the engine factory and
            // InitDestination both work on it.
            DomainCopyContext context = new DomainCopyContext(operation, copyMoveParams);
            CopyEngine engine;
            // Picks the engine from the destination's type, sets the destination root and adds
            // every source; the engine is null whenever the result is not OK.
            result = EvaluateParameters(copyMoveParams, context, out engine);
            if (!result.IsOK)
                return result;

            // Returns before SetCopies, so Copies, CopyLookup and ExternalReferences stay null as
            // cleared by EvaluateParameters.
            if (context.SourceRoot == null)
                return EsResult.OK; // nothing to copy/move

            TargetProxy destinationTarget = context.DestinationRoot.GetTargetSystem();
            TargetProxy sourceTarget = context.SourceRoot.GetTargetSystem();
            if (destinationTarget == null || sourceTarget == null)
                return EsResult.OperationNotSupported;

            TargetMeta sourceMeta = sourceTarget.Meta;
            // Identical target metadata passes at once; otherwise the destination must declare the
            // source platform compatible for copying, or the error names the source platform.
            if (destinationTarget.Meta != sourceMeta
                && !destinationTarget.IsCompatibleSystem(sourceMeta, CompatibilityCallContext.Copy))
                return new EsResult(ResultCode.TargetPlatformMismatch, sourceMeta.GetDisplayName());

            // Both flags are kept on the context for the engine, handlers and resolvers to read.
            context.InSameRoot = Equals(context.DestinationRoot, context.SourceRoot);
            context.InSameTarget = destinationTarget.Target == sourceTarget.Target;
            // A move inside one root only reorders objects in their relation: nothing is copied or
            // deleted, and the cascade and SetCopies are skipped.
            if (context.IsMove && context.InSameRoot)
                return ChangeSequence(checkOnly, engine, context);

            // An in-place move that reaches this point did not stay in the same root, so it is
            // rejected.
            if (true.Equals(copyMoveParams.GetArgument<bool>("InPlaceMove")))
                return EsResult.InvalidArgument("Invalid destination for an in-place move operation");

            result = context.DestinationRoot.WriteCheck(AccessArea.Configuration);
            if (!result.IsOK)
                return result; // no write access

            // Inconsistent sources throw instead of returning a result, and only when not in check
            // mode.
            ThrowIfInconsistent(checkOnly, context.Sources);

            MultilingualText progressTitle = MultilingualTextFactory.CreateResourceBased(
                context.IsMove ? "MoveProgressTitle" : "CopyProgressTitle", typeof(SharedResources));
            MultilingualText progressText = MultilingualTextFactory.CreateResourceBased(
                context.IsMove ? "MoveProgressMessage" : "CopyProgressMessage", typeof(SharedResources));
            MultilingualText detailsSetup = MultilingualTextFactory.CreateResourceBased("CopyProgressDetail", typeof(SharedResources));
            MultilingualText detailsTarget = MultilingualTextFactory.CreateResourceBased("CopyProgressDetailTarget", typeof(SharedResources));
            MultilingualText detailsCleanup = MultilingualTextFactory.CreateResourceBased("CopyProgressDetailCleanup", typeof(SharedResources));
            // Progress is shown only in a real run and only when the caller asked for it.
            Progress progress = new Progress(!checkOnly && copyMoveParams.EnableProgress, context.DestinationWorkingContext, progressTitle, progressText);

            using (Progress.Cascade cascade = progress.BeginCascade())
            {
                using (cascade.ExecutePhase(5, detailsSetup))
                {
                    // delete conflict objects
                    if (!checkOnly)
                    {
                        IEnumerable<IDomainObject> conflicts;
                        // Conflicting objects in the destination are found according to
                        // ConflictBehavior and deleted before anything is inserted; this deletion
                        // always uses HookCallContext.Copy, even for a move.
                        result = engine.GetConflicts(context.Params.ConflictBehavior, out conflicts);
                        if (!result.IsOK)
                            return result;

                        result = context.DestinationFrame.Delete(conflicts,
                            false, // forceDeletion
                            HookCallContext.Copy, // operation
                            new DeletionParams { EnableProgress = progress.Enabled });
                        if (!result.IsOK)
                            return result;
                    }
                }

                // Runs after the conflicts are deleted, so the insert index and the CanInsert
                // check see the destination without them.
                result = EvaluateSequenceInfo(engine, context);
                if (!result.IsOK)
                    return result;

                List<CopyObjectHandler> handlers = new List<CopyObjectHandler>(context.Sources.Count);
                using (cascade.ExecutePhase(5, detailsSetup))
                {
                    // The engine is prepared before the handlers, and each handler is prepared
                    // right after it is created, in source order.
                    engine.Prepare(checkOnly, progress);

                    foreach (DomainObject source in context.Sources)
                    {
                        Func<DomainObject, CopyObjectHandler> handlerFactory = Tools.GetValue(s_HandlerTable, source.GetType());
                        if (handlerFactory == null)
                            continue;

                        CopyObjectHandler handler = handlerFactory(source);
                        handlers.Add(handler);
                        handler.Prepare(checkOnly, context);
                    }
                }

                // This dry run fills context.Hook through the engine; the hook is then prepared
                // against the source target system.
                result = CollectPreHookObjects(engine); // collect object that were not explicitly added to the copy context
                if (!result.IsOK)
                    return result;

                if (context.Hook.Count > 0)
                {
                    result = context.Hook.PrepareHook(sourceTarget, operation, checkOnly);
                    if (!result.IsOK)
                        return result;

                    // Cleared so that the hook later runs only on the objects that the real
                    // ExecuteCopy adds again.
                    context.Hook.Clear();
                }

                using (cascade.ExecutePhase(5, detailsSetup))
                {
                    if (!checkOnly)
                    {
                        // Each group holds the dependencies whose types map to the same resolver
                        // factory; the first failing group ends the operation.
                        foreach (IGrouping<Func<DomainCopyContext, CopyDependencyResolver>, DomainObject> resolveGroup in context.CollectDependencies().GroupBy(obj => Tools.GetValue(s_DependencyTable, obj.GetType())))
                        {
                            CopyDependencyResolver resolver = resolveGroup.Key(context);
                            result = resolver.Resolve(resolveGroup, progress);
                            if (!result.IsOK)
                                return result;
                        }

                        // Touches the destination configuration only after the dependencies are
                        // resolved, passing the caller's target system data.
                        result = context.DestinationRoot.Touch(AccessArea.Configuration, copyMoveParams.TargetSystemData);
                        if (!result.IsOK)
                            return result;
                    }
                }

                // The phase weights add up to 100 either way: a copy gives 5+5+5+45+5+30+5, and a
                // move gives 5+5+5+25+5+30+20+5, where the cleanup phase takes the 20 the copy
                // phase gives up.
                using (cascade.ExecutePhase(context.IsMove ? 25 : 45, detailsSetup))
                {
                    result = engine.ExecuteCopy(checkOnly, progress);
                    if (!result.IsOK)
                        return result;
                }

                using (cascade.ExecutePhase(5, detailsSetup))
                {
                    if (!checkOnly)
                    {
                        foreach (CopyObjectHandler handler in handlers)
                        {
                            // Handlers post-process in the order they were created, before the
                            // engine finishes the copy.
                            result = handler.PostCopy(context);
                            if (!result.IsOK)
                                return result;
                        }
                    }

                    result = engine.FinishCopy(checkOnly, progress);
                    if (!result.IsOK)
                        return result;
                }

                using (cascade.ExecutePhase(30, detailsTarget))
                {
                    if (context.Hook.Count > 0)
                    {
                        context.Hook.ProgressEnabled = progress.Enabled;
                        // Hook objects are mapped to their copies through context.GetCopy before
                        // the hook runs, so the copy map must be complete by now.
                        context.Hook.CollectHookObjects(context.GetCopy);
                        result = context.Hook.ExecuteHook();
                        if (!result.IsOK)
                            return result;
                    }

                    // Optional callback that the engine or handlers may set on the context; it
                    // runs after the hook.
                    context.PostCopy?.Invoke();
                }

                if (context.IsMove)
                {
                    using (cascade.ExecutePhase(20, detailsCleanup))
                    {
                        // A move deletes its sources only after the copies exist and the hook has
                        // run, passing the caller's target data, internal arguments and folder
                        // parameters on to the deletion.
                        result = context.SourceFrame.Delete(checkOnly, context.Sources, false,
                            context.Operation, new DeletionParams
                            {
                                TargetSystemData = copyMoveParams.TargetSystemData,
                                ArgumentsInternal = copyMoveParams.ArgumentsInternal,
                                FolderParams = copyMoveParams.FolderParams,
                                EnableProgress = progress.Enabled
                            });
                        if (!result.IsOK)
                            return result;
                    }
                }

                using (cascade.ExecutePhase(5, detailsCleanup))
                {
                    if (!checkOnly)
                    {
                        // Handlers are restored first, then the engine; consistency maintenance on
                        // the destination root is triggered as CreateChild for the source objects.
                        foreach (CopyObjectHandler handler in handlers)
                            handler.Restore(context);

                        engine.Restore(progress);

                        if (context.DestinationRoot is IConsistencyMaintainer maintainer) maintainer.MaintainConsistency(MaintenanceTriggers.CreateChild, context.Sources);
                    }
                }
            }

            // Runs only after the whole cascade has succeeded; the value returned is the context's
            // result, not the last local result.
            SetCopies(copyMoveParams, context);
            return context.Result;
        }

        private static IEsResult EvaluateParameters(CopyMoveParams copyMoveParams, DomainCopyContext context, out CopyEngine engine)
        {
            engine = null;

            // Output fields are cleared first, so a failing or empty run leaves no results from an
            // earlier call that used the same parameter object.
            copyMoveParams.Results = null;
            copyMoveParams.Copies = null;
            copyMoveParams.CopyLookup = null;
            copyMoveParams.ExternalReferences = null;
            IEsResult result;

            IDomainObject destination = copyMoveParams.Destination;
            // A missing destination or a null source is a caller error and throws, while a deleted
            // destination or source is reported as ParentAlreadyDeleted.
            if (destination == null)
                throw new ArgumentException("CopyMoveParams.Destination is null");

            if (destination.IsDeleted)
                return new EsResult(ResultCode.ParentAlreadyDeleted, new object[] { destination.Name });

            Func<DomainCopyContext, CopyEngine> engineFactory = Tools.GetValue(s_EngineTable, destination.GetType());
            if (engineFactory == null)
                return EsResult.InvalidArgument("Destination '{0}' not supported", destination);

            engine = engineFactory(context);
            // The engine maps the given destination to the root object, which may differ from the
            // destination itself; that root is what the context uses from here on.
            context.InitDestination(engine.GetDestinationRoot(destination));

            foreach (IDomainObject source in copyMoveParams.Sources)
            {
                if (source == null)
                    throw new ArgumentException("CopyMoveParams.Sources contains null element");
                if (source.IsDeleted)
                    return new EsResult(ResultCode.ParentAlreadyDeleted, new object[] { source.Name });

                // Sources are added one by one, and the first one the engine refuses ends the
                // evaluation.
                result = engine.AddSource(source);
                if (!result.IsOK)
                    return result;
            }

            return EsResult.OK;
        }

        private static IEsResult ChangeSequence(bool checkOnly, CopyEngine engine, DomainCopyContext context)
        {
            int destinationIndex = context.Params.DestinationIndex;
            bool indexIsPositionAfterMove = context.Params.GetArgument<bool>("DestinationIndexIsPositionAfterMove");
            // A negative index only checks write access, so callers can test whether the reorder
            // is allowed without doing it.
            if (destinationIndex < 0)
                return context.DestinationRoot.WriteCheck(AccessArea.Configuration); // just a test

            CopyEngine.SequenceInfo sequenceInfo = engine.GetSequenceInfo();
            // A relation id of 0 means the engine has no ordered relation to reorder in.
            if (sequenceInfo.DestinationRelationId == 0)
                return EsResult.OperationNotSupported;

            if (checkOnly)
                return sequenceInfo.DestinationParent.CanChangeSequence(sequenceInfo.DestinationRelationId, HookCallContext.Move);

            // Gets the current positions of the moved objects within the relation, in relation
            // order.
            List<int> sequenceMoveSources = CollectOrderedSources(sequenceInfo.DestinationParent.EnumerateLinkedObjects(sequenceInfo.DestinationRelationId),
                context, (source, index) => index);

            int count = sequenceInfo.DestinationParent.GetLinkedObjectCount(sequenceInfo.DestinationRelationId);
            // Example: 5 linked objects, 2 of them moved, DestinationIndex 10. With the flag set,
            // count is 5-2=3 and toIndex is min(10,3)=3; without it, toIndex is min(10,5)=5.
            if (indexIsPositionAfterMove)
                count -= sequenceMoveSources.Count;

            return sequenceInfo.DestinationParent.ChangeSequence(
                relationId: sequenceInfo.DestinationRelationId, fromIndices: sequenceMoveSources, toIndex: Math.Min(destinationIndex, count),
                toEffective: indexIsPositionAfterMove, callContext: HookCallContext.Move);
        }

        private static IEsResult EvaluateSequenceInfo(CopyEngine engine, DomainCopyContext context)
        {
            CopyEngine.SequenceInfo sequenceInfo = engine.GetSequenceInfo();

            // Without a source relation the sources keep the caller's order; otherwise they are
            // sorted by their position in the source parent's relation.
            List<DomainObject> orderedSources = sequenceInfo.SourceRelationId == 0 ? context.Sources.ToList() : CollectOrderedSources(sequenceInfo.SourceParent.EnumerateLinkedObjects(sequenceInfo.SourceRelationId),
                context, (source, index) => source);
            if (sequenceInfo.DestinationRelationId != 0 && orderedSources.Count > 0)
            {
                using (IDomainObjectCollection objectsInSequence = sequenceInfo.DestinationParent.GetLinkedObjects(sequenceInfo.DestinationRelationId, null))
                {
                    DomainRelation relation = sequenceInfo.DestinationParent.Implementation.GetRelation(sequenceInfo.DestinationRelationId);
                    int destinationIndex = context.Params.DestinationIndex;
                    // A negative index asks the relation for an insert position, based on the
                    // first ordered source.
                    if (destinationIndex < 0)
                        destinationIndex = relation.GetInsertIndex(sequenceInfo.DestinationParent, objectsInSequence, orderedSources[0]);
                    // Out-of-range positions go to the end; for example, with 4 objects already
                    // present, index 7 becomes 4.
                    if (destinationIndex < 0 || destinationIndex > objectsInSequence.Count)
                        destinationIndex = objectsInSequence.Count; // insert at end

                    // The check sees a preview of the sequence with the sources placed at the
                    // index, plus the final count, e.g. 4+2=6 when two sources are inserted.
                    IEsResult result = relation.CanInsert(sequenceInfo.DestinationParent, DomainHelper.PreviewCopy(objectsInSequence, destinationIndex, orderedSources), objectsInSequence.Count + orderedSources.Count);
                    if (!result.IsOK)
                        return result;

                    // Set only when the destination has an ordered relation and there are sources;
                    // otherwise context.DestinationIndex keeps its previous value.
                    context.DestinationIndex = destinationIndex;
                }
            }

            context.OrderedSources = orderedSources;

            return EsResult.OK;
        }

        private static List<TResult> CollectOrderedSources<TResult>(IEnumerable<IDomainObject> collection, DomainCopyContext context, Func<DomainObject, int, TResult> selector)
        {
            List<TResult> result = new List<TResult>();
            // The index counts every element of the collection, not only matching ones, so the
            // selected indices are positions in the full relation.
            int index = 0;
            foreach (DomainObject source in collection)
            {
                if (context.ContainsSource(source))
                    result.Add(selector(source, index));

                index++;
            }
            return result;
        }

        private static void SetCopies(CopyMoveParams copyMoveParams, DomainCopyContext context)
        {
            // The result array runs parallel to copyMoveParams.Sources, in the caller's order
            // rather than the sorted order: Copies[i] is the copy of Sources[i].
            IDomainObject[] copies = new IDomainObject[copyMoveParams.Sources.Count];
            for (int i = 0; i < copies.Length; i++)
                copies[i] = context.GetCopy(copyMoveParams.Sources[i]);

            copyMoveParams.Copies = copies;
            copyMoveParams.CopyLookup = context.CopyLookup;
            copyMoveParams.ExternalReferences = context.ExternalReferences;
        }

        private static void ThrowIfInconsistent(bool checkOnly, IEnumerable<DomainObject> sources)
        {
            if (!checkOnly)
            {
                foreach (DomainObject source in sources)
                {
                    // An inconsistent object blocks the operation only when it lies within the
                    // aggregation of that source.
                    foreach (object inconsistentObject in source.Monitor.GetInconsistentObjects())
                    {
                        if (DomainFactory.Map<DomainObject>(inconsistentObject, false).IsAggregated(source, true))
                            throw new InvalidOperationException($"Source '{source}' has pending maintenance/consistency operations and cannot be copied");
                    }
                }
            }
        }

        private static IEsResult CollectPreHookObjects(CopyEngine engine)
        {
            // A disabled progress with no context or texts, so the dry run shows nothing.
            Progress progress = new Progress(false, null, null, null);
            // Runs the engine in check mode only; no copies are made, but hook objects build up in
            // the shared context.
            IEsResult result = engine.ExecuteCopy(true, progress);
            if (!result.IsOK)
                return result;
            return engine.FinishCopy(true, progress);
        }
        #endregion
    }
}
