/*
 * Copies function-chart content (CFC invocations, programs with their inclusions, text blocks,
 * tasks, block types and IO assignments) into a destination resource, program or organization
 * unit, and keeps assignments between copied objects working. AddSource checks that each source's
 * kind fits the destination and marks programs and CFC invocations in the copy-cloud map. Prepare
 * loads the destination micro context, creates the core copy lookup only for a real copy, and
 * walks programs and invocations to collect references and the deepest program nesting.
 * ExecuteCopy then copies tasks and types, then programs and statements in one core copy, then
 * text blocks. The lookup filled by that core copy lets GetCopy map assignment endpoints to their
 * copies; in check-only mode null copy arrays are handed to the context instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.DataModel.Interfaces.General;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement;
using Siemens.Welrator.FunctionCharts.Logic.Resources;
using Siemens.Welrator.FunctionCharts.MicroModel;
using static Siemens.Welrator.ES.CopyEngine;
using Action = Siemens.Automation.ObjectFrame.Meta.Action;
using Siemens.Automation.CommonServices;

// ReSharper disable LoopCanBeConvertedToQuery

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ChartCopyEngine : AssignmentCopyEngine
    {
        #region construction and finalization ...............................

        public ChartCopyEngine(DomainCopyContext context)
            : base(context)
        {
            // Maps a core object to whether it lies inside the copied set: AddSource seeds true
            // entries and IsInCopyCloud caches each answer, false ones included, for the object it
            // was asked about.
            m_InCopyCloud = new Dictionary<ICoreObject, bool>(20);
        }

        #endregion .................................................

        #region methods ......................................................

        #region CopyEngine

        public override DomainObject GetDestinationRoot(IDomainObject destination)
        {
            // The cast throws if the destination is not a DomainObject.
            return ((DomainObject)destination).GetRepresentative();
        }

        public override IEsResult AddSource(IDomainObject source)
        {
            DomainObject sourceDomainObject;
            // A variable root is replaced by its statement and a program inclusion by its program.
            // A source that is none of these and not a DomainObject leaves null, which matches no
            // branch below and ends as InvalidCopyTarget.
            if (source is VariableRootCfc)
                sourceDomainObject = ((VariableRootCfc)source).Statement;
            else if (source is ProgramInclusion)
                sourceDomainObject = ((ProgramInclusion)source).GetProgram();
            else
                sourceDomainObject = source as DomainObject;

            if (sourceDomainObject is FbInvocationCfc || sourceDomainObject is FcInvocationCfc)
            {
                // CFC invocations may only be pasted into an organization unit; ExecuteCopy relies
                // on this when it casts the destination to reach its VarDeclaration.
                if (!(m_Context.DestinationRoot is OrganizationUnit))
                    return new EsResult(ResultCode.InvalidCopyTarget);
                m_InCopyCloud[sourceDomainObject.CoreObject] = true;
                return m_Context.AddSource(sourceDomainObject, sourceDomainObject.Parent.GetRepresentative());
            }

            if (sourceDomainObject is Program)
            {
                // SFC programs need a resource destination; any other program is accepted here,
                // and ExecuteCopy then treats a non-resource destination as a Program.
                if (sourceDomainObject is ProgramSfc && !(m_Context.DestinationRoot is Resource))
                    return new EsResult(ResultCode.InvalidCopyTarget);
                // Rejected with AggregatedType when DomainObjectTools.IsAggregated holds for the
                // destination and this program, before anything is registered or marked.
                if (DomainObjectTools.IsAggregated(m_Context.DestinationRoot, sourceDomainObject, true))
                    return new EsResult(ResultCode.AggregatedType);
                m_InCopyCloud[sourceDomainObject.CoreObject] = true;
                // also add program inclusion
                var inclusion = ((Program)sourceDomainObject).GetStatement();
                if (inclusion != null)
                    m_Context.AddSource(inclusion, null);
                return m_Context.AddSource(sourceDomainObject, sourceDomainObject.Parent.GetRepresentative());
            }

            if (sourceDomainObject is TextBlock)
            {
                if (!(m_Context.DestinationRoot is OrganizationUnit))
                    return new EsResult(ResultCode.InvalidCopyTarget);
                return m_Context.AddSource(sourceDomainObject, sourceDomainObject.Parent.GetRepresentative());
            }

            // Tasks and supported block types are handled by CopyTasksAndTypes, which casts the
            // destination to Resource.
            if (sourceDomainObject is Task || TypeManagementHelper.IsSupportedBlockType(sourceDomainObject))
            {
                if (!(m_Context.DestinationRoot is Resource))
                    return new EsResult(ResultCode.InvalidCopyTarget);
                return m_Context.AddSource(sourceDomainObject, sourceDomainObject.Parent.GetRepresentative());
            }

            if (sourceDomainObject is IOAssignment)
            {
                // IO assignments are passed to the base class and always report OK here.
                AddConnectorSource((IOAssignment)sourceDomainObject);
                return EsResult.OK;
            }

            return new EsResult(ResultCode.InvalidCopyTarget);
        }

        public override IEsResult GetConflicts(CopyMoveConflictBehavior conflictBehavior, out IEnumerable<IDomainObject> conflicts)
        {
            conflicts = null;
            // With IgnoreConflicts no detection runs and the method returns OK with conflicts left
            // null.
            if (conflictBehavior != CopyMoveConflictBehavior.IgnoreConflicts)
            {
                ICoreObject destinationCore = m_Context.DestinationRoot.CoreObject;
                ICoreContext context = destinationCore.Context;
                IPossibleConflictsDetectorService conflictsService = Tools.GetService<IPossibleConflictsDetectorService>(destinationCore.Persistence);
                IPossibleConflictsDetector detector = conflictsService.CreateNewDetectorForAction(GetCoreAction());
                List<IDomainObject> conflictSources = new List<IDomainObject>();
                AggregateResult result = new AggregateResult();
                ConflictObjectInfoCollection conflictObjectsInfo = null;
                foreach (DomainObject item in m_Context.Sources)
                {
                    // Only programs and invocations are checked for name conflicts in the
                    // destination.
                    if (item is Program || item is Invocation )
                    {
                        ConflictObjectInfoCollection conflictObjects = detector.FindConflicts(item.CoreObject, destinationCore);
                        if (conflictObjects.Count > 0)
                        {
                            // Only the last non-empty collection is kept; the PromptUser branch
                            // resolves that one and applies the choice of its first entry to every
                            // conflict gathered from all sources.
                            conflictObjectsInfo = conflictObjects;
                            for (int j = 0; j < conflictObjects.Count; j++)
                            {
                                // Each conflicting object is looked up by id in the destination
                                // core context, so conflictSources lists the objects already in
                                // the target, not the sources.
                                DomainObject conflictObject = DomainFactory.Map<DomainObject>(context.LookupInstance(conflictObjects[j].ConflictObjectID), true);
                                conflictSources.Add(conflictObject);
                            }
                            // One ObjectExistsInTarget entry per conflicting source; this
                            // aggregate is returned only when the copy is refused.
                            result.Add(new EsResult<IDomainObject>(item, new EsResult(ResultCode.ObjectExistsInTarget, item.Name)));
                        }
                    }
                }

                if (conflictSources.Count > 0)
                {
                    switch (conflictBehavior)
                    {
                        case CopyMoveConflictBehavior.PromptUser:
                            {
                                CopyMoveConflictResolver resolver = new CopyMoveConflictResolver(context);
                                resolver.ResolveConflicts(conflictObjectsInfo);
                                // Exclude hands back the conflicting objects, Ignore leaves
                                // conflicts null and proceeds, and any other resolution aborts the
                                // copy.
                                switch (conflictObjectsInfo[0].ConflictResolution)
                                {
                                    case ConflictResolution.Exclude:
                                        conflicts = conflictSources;
                                        break;
                                    case ConflictResolution.Ignore:
                                        break;
                                    default:
                                        return new EsResult(ResultCode.UserAbort);
                                }
                                break;
                            }
                        case CopyMoveConflictBehavior.ExcludeConflicts:
                            {
                                conflicts = conflictSources;
                                break;
                            }
                        // Any other behaviour refuses the copy, returning the per-source results
                        // with a UserAbort summary.
                        default:
                            {
                                result.SetSummary(new EsResult(ResultCode.UserAbort));
                                return result;
                            }
                    }
                }
            }
            return EsResult.OK;
        }

        public override SequenceInfo GetSequenceInfo()
        {
            // The statement parent is an organization unit's body or a resource's declarations;
            // source and destination are ordered by the same index property.
            return new SequenceInfo(GetStatementParent(m_Context.SourceRoot), StatementIndexPropertyId,
                GetStatementParent(m_Context.DestinationRoot), StatementIndexPropertyId);
        }

        public override void Prepare(bool checkOnly, Progress progress)
        {
            // Loaded for GetCopy, which resolves copied micro objects in the destination.
            m_DestinationMicroContext = Tools.LoadMicroContext(m_Context.DestinationWorkingContext);
            // In check-only mode m_CopyLookup stays null, so RegisterSource does nothing and
            // GetCopy returns null.
            if (!checkOnly)
                m_CopyLookup = new CoreCopyLookupContainer();

            base.Prepare(checkOnly, progress);

            // Top-level programs start at depth 1, which also sets m_MaxProgramDepth for the
            // nesting check in ExecuteCopy.
            foreach (var item in m_Context.Sources)
            {
                if (item is Program)
                    CollectReferencesOfProgram(item.MicroObject, 1);
                else if (item is Invocation)
                    CollectReferencesOfInvocation(item.MicroObject);
            }
        }

        public override IEsResult ExecuteCopy(bool checkOnly, Progress progress)
        {
            using (var cascade = progress.BeginCascade())
            {
                using (cascade.ExecutePhase(10))
                {
                    // A failure here, such as an incompatible existing block type, stops the copy
                    // before any program or statement is copied.
                    IEsResult result = CopyTasksAndTypes(checkOnly, progress);
                    if (!result.IsOK)
                        return result;
                }

                using (cascade.ExecutePhase(85))
                {
                    List<DomainObject> sources = m_Context.OrderedSources;
                    List<Program> programs = m_Context.Sources.OfType<Program>().ToList();
                    ICoreObject[] programGlobalIds = null;
                    ICoreObject[] sourceGlobalIds = null;
                    if (!checkOnly)
                    {
                        ICoreObject destinationRoot = m_Context.DestinationRoot.CoreObject;
                        CopyParams copyParams = new CopyParams(destinationRoot);
                        if (m_Context.DestinationRoot is Resource)
                            AddCoreCopySources(programs, copyParams, ResourceData2.OrganizationUnits);
                        else
                        {
                            // Example: destination at nesting level 5 and deepest collected depth
                            // 3 gives 5 + 3 = 8, which reaches MaximumNestingLevels and is
                            // refused; level 4 gives 7 and proceeds.
                            int levelOfDestinationProgram = ((Program)m_Context.DestinationRoot).GetNestingLevel();
                            if (levelOfDestinationProgram + m_MaxProgramDepth >= MaximumNestingLevels)
                                return new EsResult(ResultCode.StructureTooLarge, MaximumNestingLevels);
                            AddCoreCopySources(programs, copyParams, ProgramData2.NestedPrograms);
                        }
                        // Programs are added before statements, so the result array holds the
                        // program copies first and then the statement copies; with 2 programs and
                        // 3 statements, copies[0..1] are programs and copies[2..4] are statements.
                        AddCoreCopySources(sources, copyParams, StatementParentData.Statements);
                        if (copyParams.Count > 0)
                        {
                            copyParams.Action = GetCoreAction();
                            copyParams.CopyTransientObjects = true;
                            copyParams.CustomHandleObject = m_Context;
                            // The lookup records each source's copy so that inclusions below and
                            // GetCopy can find them afterwards.
                            copyParams.SetCopyLookupContainer(m_CopyLookup);
                            ICoreObject[] copies = destinationRoot.Context.CopyObjects(copyParams);
                            programGlobalIds = copies.ArraySlice(0, programs.Count);
                            sourceGlobalIds = copies.ArraySlice(programs.Count, sources.Count);
                            using (ICoreObjectCollection linkedStatements = destinationRoot.GetLinkedObjects(StatementParentData.Statements, 0))
                            {
                                // The copies are taken out and reinserted one by one at
                                // DestinationIndex + i so they keep the source order; with
                                // DestinationIndex 4 and three statements they land at 4, 5 and 6.
                                linkedStatements.RemoveRange(sourceGlobalIds);

                                // The fast copy won't keep the index of the original objects, nor does it have any sense of how to handle inner links
                                // (like program inclusions). So we have to manage those ourselves.
                                for (int i = 0; i < sources.Count; i++)
                                {
                                    ICoreObject item = sources[i].CoreObject;
                                    ICoreObject sourceCopy = sourceGlobalIds[i];
                                    linkedStatements.Insert(m_Context.DestinationIndex + i, sourceCopy);

                                    // An inclusion copy is linked to the copy of its program,
                                    // which AddSource put into this same copy call.
                                    if (item.GetObjectType().Id == ProgramInclusionData.TypeId)
                                    {
                                        ICoreObject source = item.GetLinkedObject(ProgramInclusionData.Program, 0);
                                        ICoreObject sourceProgramCopy = m_CopyLookup.GetCopy(source);
                                        sourceCopy.AddLink(ProgramInclusionData.Program, sourceProgramCopy);
                                    }
                                }
                            }
                            // Unless the caller passes KeepInsertPosition as true, the insert
                            // position moves to the last pasted statement when the destination
                            // supports one.
                            if (!m_Context.Params.GetArgument<bool>("KeepInsertPosition") && Cfc.SupportsInsertPosition(destinationRoot))
                                Cfc.SetInsertPosition(destinationRoot, sourceGlobalIds[sourceGlobalIds.Length - 1]);
                        }
                    }

                    // If we didn't execute the copy, programGlobalIds and sourceGlobalIds will both be null here
                    if (programs.Count > 0)
                        m_Context.AddCopies(programs, programGlobalIds, GetDeclarations(m_Context.DestinationRoot) ?? m_Context.DestinationRoot);
                    // Program copies are registered under a resource's declarations, or under the
                    // destination program itself.
                    if (sources.Count > 0)
                    {
                        DomainObject statementParent = GetStatementParent(m_Context.DestinationRoot);
                        for (int i = 0; i < sources.Count; i++)
                        {
                            DomainObject source = sources[i];
                            // In check-only mode every copy is null, so only the sources are
                            // recorded.
                            DomainObject sourceCopy = sourceGlobalIds != null ? DomainFactory.Map<Statement>(sourceGlobalIds[i], true) : null;
                            if (source is Invocation src)
                            {
                                var dst = sourceCopy as Invocation;
                                // An invocation's variable root is registered as copied along with
                                // it, under the destination's variable declaration.
                                m_Context.AddCopy(src.VariableRoot, dst?.VariableRoot, ((OrganizationUnit)m_Context.DestinationRoot).VarDeclaration);
                            }

                            m_Context.AddCopy(source, sourceCopy, statementParent);
                        }
                    }
                }

                using (cascade.ExecutePhase(5))
                {
                    // Text blocks are copied through the micro context into the chart's TextBlocks
                    // relation, separately from the core copy.
                    IEnumerable<TextBlock> textblocks = m_Context.Sources.OfType<TextBlock>().ToList();
                    int count = textblocks.Count();
                    if (count > 0)
                    {
                        IMicroObject[] globalIds = null;
                        if (!checkOnly)
                        {
                            IMicroObject target = m_Context.DestinationRoot.MicroObject;
                            globalIds = target.Context.CopyObjects(textblocks.Select(obj => obj.MicroObject), target,
                                WiringChartData.Relations.TextBlocks, -1, true);
                        }
                        // The cast holds because AddSource accepts text blocks only for an
                        // organization-unit destination.
                        m_Context.AddCopies(textblocks, globalIds, ((OrganizationUnit)m_Context.DestinationRoot).Body);
                    }
                }
            }

            return EsResult.OK;
        }

        #endregion

        #region IAssignmentCopyEngine

        protected override DomainObject GetAssignmentParent()
        {
            // Assignments go under an organization unit's body, or under the destination itself
            // when it has none.
            return GetBody(m_Context.DestinationRoot) ?? m_Context.DestinationRoot;
        }

        protected override bool IsInCopyCloud(IMicroObject obj)
        {
            // Find top most CoreObject in CoreObject root hierarchy
            ICoreObject coreObject = obj.Host;
            if (!m_InCopyCloud.TryGetValue(coreObject, out bool ret))
            {
                // Tell the algorithm not to ask for parent objects, since we already found the Resource and/or Envrionment root.
                ICoreObject root;
                // Walks up the parents until a resource or environment root, or an ancestor
                // recorded as true. Example: if the host's parent is a copied program, the walk
                // stops there with true. Reaching the root leaves false, because the root itself
                // is never looked up; ancestors passed on the way are not cached.
                for (root = coreObject; !IsRootType(root.GetObjectType().Id) && !((m_InCopyCloud.TryGetValue(root, out ret)) && ret); root = root.GetParent())
                { /* keep calm and carry on */ }
                m_InCopyCloud.Add(coreObject, ret);
            }
            return ret;
        }

        protected override void RegisterSource(IMicroObject source)
        {
            // Does nothing in check-only mode, where no lookup exists.
            m_CopyLookup?.RegisterSource(source.Host);
        }

        protected override IMicroObject GetCopy(IMicroObject source)
        {
            ICoreObject copy = m_CopyLookup?.GetCopy(source.Host);
            // We might have destroyed our destination by the time we resolve the copies
            // => return null so we just drop the assignment.
            return copy == null ? null : m_DestinationMicroContext.GetMicroObject(copy, source.LocalId);
        }

        protected override bool CopyLostAssignmentsAsSymbolicReferences()
        {
            // Assignments whose other end is not copied are kept as symbolic references only when
            // the copy goes to another target.
            return !m_Context.InSameTarget;
        }

        protected override Expression SubstituteAssignmentEndpoint(Expression outExpression)
        {
            // No substitution for charts.
            return null;
        }
        #endregion

        #region private ......................................................

        #region copies during ExecuteCopy

        /// <summary>
        /// Matches tasks and block types by name in the target resource: existing ones are reused
        /// as the copy, missing ones are copied. Existing block types of another domain type or
        /// with an incompatible interface are each reported as IncompatiblePreexistingType, and
        /// then nothing is copied.
        /// </summary>
        private IEsResult CopyTasksAndTypes(bool checkOnly, Progress progress)
        {
            ICoreObject targetResourceCore = m_Context.DestinationRoot.CoreObject;
            // Despite its name this list collects the tasks to copy.
            List<DomainObject> programs = new List<DomainObject>(0);
            List<DomainObject> blocks = new List<DomainObject>(0);
            AggregateResult multiResult = new AggregateResult();
            foreach (var source in m_Context.Sources)
            {
                if (source is Task)
                {
                    Task target = DomainFactory.Map<Task>(Task.Lookup(targetResourceCore, source.Name), false);
                    if (target == null)
                        programs.Add(source);
                    else
                        m_Context.AddCopy(source, target, null);
                }
                else if (TypeManagementHelper.IsSupportedBlockType(source))
                {
                    OrganizationUnit target = DomainFactory.Map<OrganizationUnit>(Declarations.LookupBlockType(targetResourceCore, source.Name), false);
                    if (target == null)
                        blocks.Add(source);
                    else
                    {
                        if (source.DomainType.Id == target.DomainType.Id && TypeManagementHelper.CompareInterface(source, target, false, true))
                            m_Context.AddCopy(source, target, null);
                        else
                        {
                            ILocationNavigator navigator = m_Context.DestinationFrame.GetLocationNavigator(target, null, null);
                            multiResult.Add(new EsResult(ResultCode.IncompatiblePreexistingType, source.Name, target.Name)
                            { LocationNavigator = navigator });
                        }
                    }
                }
            }

            if (!multiResult.IsOK)
                return multiResult;

            using (Progress.Cascade subProgress = progress.BeginCascade())
            {
                using (subProgress.ExecutePhase(50))
                {
                    if (programs.Count > 0)
                    {
                        ICoreObject[] copies = null;
                        if (!checkOnly)
                        {
                            var copyParams = new CopyParams(targetResourceCore);
                            copyParams.CopyTransientObjects = true;
                            foreach (DomainObject source in programs)
                            {
                                copyParams.Add(source.CoreObject, ResourceData2.Tasks);
                            }
                            // New tasks go into the resource's Tasks relation and are registered
                            // with the resource as parent.
                            copies = CopyHelper.SafeQuickCopyObjects(copyParams);
                        }
                        m_Context.AddCopies(programs, copies, m_Context.DestinationRoot);
                    }
                }

                using (subProgress.ExecutePhase(50))
                {
                    if (blocks.Count > 0)
                    {
                        ICoreObject[] copies = null;
                        if (!checkOnly)
                        {
                            var copyParams = new CopyParams(targetResourceCore);
                            copyParams.CopyTransientObjects = true;
                            foreach (DomainObject block in blocks)
                            {
                                copyParams.Add(block.CoreObject, ResourceData2.OrganizationUnits);
                            }
                            copies = CopyHelper.SafeQuickCopyObjects(copyParams);
                            foreach (ICoreObject copy in copies)
                            {
                                // Each newly copied block type is reported as CopiedContainer with
                                // a navigator to its location.
                                IDomainObject blockType = copy.MapToDomainObject();
                                ILocationNavigator navigator = m_Context.DestinationFrame.GetLocationNavigator(blockType, null, null);
                                m_Context.Result.Add(new EsResult(ResultCode.CopiedContainer, blockType.Name) { LocationNavigator = navigator });
                            }
                        }
                        // The cast holds because AddSource accepts tasks and block types only for
                        // a resource destination.
                        m_Context.AddCopies(blocks, copies, ((Resource)m_Context.DestinationRoot).Declarations);
                    }
                }
            }

            return EsResult.OK;
        }

        /// <summary>
        /// Records the deepest nesting seen and collects the references a program's copy must keep;
        /// nested programs are visited at depth + 1, so a program holding a program holding a
        /// program yields depth 3.
        /// </summary>
        private void CollectReferencesOfProgram(IMicroObject program, int depth)
        {
            m_MaxProgramDepth = Math.Max(m_MaxProgramDepth, depth);

            // IO variables are collected only for top-level programs.
            if (depth == 1)
            {
                // Copying the IOVariables is not the sanest solution, but it is needed to keep the declares working.
                // Also, they don't cost us much, because we just freshly copied everything, so there will
                // be no expressions that already use them. And thus they will get GC'd as expected soon.
                using (IMicroObjectCollection ioVariables = program.TryGetLinkedObjects(OrgUnitData.Relations.IOVariables))
                {
                    CollectReferencesOfExpressions(ioVariables, MicroModel.IOVariableData.Relations.IOVariables, false);
                }

            }

            // For wiring charts, IO assignments in both directions, as source and as sink, are
            // collected.
            if (program.IsTypeOf(WiringChartData.TypeId))
            {
                // The chart itself is copied, but we definately have to care for the contents
                CollectAssignments(program,
                             WiringChartData.Relations.IOAssignmentsAsSource,
                             WiringChartData.Relations.IOAssignmentsAsSink, false);
            }

            using (IMicroObjectCollection chartExpressions = program.TryGetLinkedObjects(OrgUnitData.Relations.ReferencedExpressions))
            {
                if (chartExpressions != null)
                {
                    // Each expression the program references is collected as a hard reference.
                    foreach (IMicroObject expression in chartExpressions)
                        CollectHardReferences(expression, false);
                }
            }

            // Check recursion into nested programs
            if (program.IsTypeOf(MicroModel.ProgramCfcData.TypeId))
            {
                using (IMicroObjectCollection nestedPrograms = program.TryGetLinkedObjects(MicroModel.ProgramCfcData.Relations.NestedPrograms))
                {
                    if (nestedPrograms != null)
                    {
                        foreach (IMicroObject child in nestedPrograms)
                            CollectReferencesOfProgram(child, depth + 1);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Adds each source to the core copy under the given relation and registers it in the
        /// lookup; callers use it only outside check-only mode, where m_CopyLookup exists.
        /// </summary>
        private void AddCoreCopySources(IEnumerable<DomainObject> sources, CopyParams copyParams, RelationId relationId)
        {
            foreach (var src in sources)
            {
                ICoreObject srcCore = src.CoreObject;
                copyParams.Add(srcCore, relationId);

                m_CopyLookup.RegisterSource(srcCore);
            }
        }

        #endregion

        #region IAssignmentCopyEngine

        /// <summary>
        /// Source-to-copy map filled by the core copy; null in check-only mode.
        /// </summary>
        private CoreCopyLookupContainer m_CopyLookup;
        /// <summary>
        /// Destination micro context, loaded in Prepare and used by GetCopy.
        /// </summary>
        private IMicroContext m_DestinationMicroContext;

        #endregion

        #region helper methods

        /// <summary>
        /// Returns null unless the root is a resource.
        /// </summary>
        private static DomainObject GetDeclarations(DomainObject root)
        {
            Resource resource = root as Resource;
            if (resource == null)
                return null;
            return resource.Declarations;
        }


        /// <summary>
        /// Returns null unless the root is an organization unit.
        /// </summary>
        private static DomainObject GetBody(DomainObject root)
        {
            OrganizationUnit chart = root as OrganizationUnit;
            if (chart == null)
                return null;
            return chart.Body;
        }

        private static DomainObject GetStatementParent(DomainObject root)
        {
            // Prefers the body; returns null when the root is neither an organization unit nor a
            // resource.
            return (GetBody(root) ?? GetDeclarations(root));
        }

        private static bool IsRootType(TypeId typeId)
        {
            // Ends the upward walk in IsInCopyCloud.
            return typeId == ResourceData2.TypeId || typeId == CoreModel.EnvironmentData.TypeId;
        }

        private Action GetCoreAction()
        {
            // In case of Cut-and-Paste we want to mark Action as Move as this is only set once
            // on core objects. So further drag&drop (move) operations will not work since
            // the action would be CUT not Move.
            switch (m_Context.Operation)
            {
                case Logic.Interfaces.HookCallContext.CopyPaste:
                    return Action.Copy;
                default: // default covers pretty much non-copy operations: ReorderObject, MoveObject, Cut Paste, Drag and Drop
                    return Action.Move;
            }
        }
        #endregion

        #endregion

        #region fields .......................................................

        /// <summary>
        /// Index property used by GetSequenceInfo for both source and destination.
        /// </summary>
        private const int StatementIndexPropertyId = 503;
        /// <summary>
        /// Upper bound for destination level plus copied depth, also shown in the StructureTooLarge
        /// message.
        /// </summary>
        private const int MaximumNestingLevels = 8;

        private Dictionary<ICoreObject, bool> m_InCopyCloud;
        /// <summary>
        /// Deepest program depth found by Prepare; 0 until then.
        /// </summary>
        private int m_MaxProgramDepth;

        #endregion
        #endregion
    }
}
