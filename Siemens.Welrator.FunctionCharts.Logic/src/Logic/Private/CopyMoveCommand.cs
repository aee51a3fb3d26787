/*
 * Turns a drag-and-drop style copy or move request into parameters for the domain copy/move
 * engine, then runs the engine either as a feasibility check or for real. Each run builds a fresh
 * CopyMoveParams. It picks the destination from the requested area, groups the sources by parent,
 * folds complete child sets into their parent, and flattens the remaining sources. The real run
 * happens inside a write context of the destination's operation monitor. After it succeeds, each
 * resulting object receives its partition and drop location, and an undo text is built.
 * m_SecondarySources is refilled during evaluation and read afterwards by the execution step, so
 * evaluation must always come first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using static Siemens.Welrator.FunctionCharts.Logic.Common.UndoText;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The copy/move command's command class.
    /// Owns the CopyMove Operation which triggers the real action.
    /// </summary>
    internal sealed class CopyMoveCommand
    {
        /// <summary>
        /// Reads everything from the command's argument dictionary. A command object is kept only
        /// when exactly one is given. Missing or wrongly typed arguments leave the fields null or
        /// false, and a non-int DestinationIndex becomes -1.
        /// </summary>
        public CopyMoveCommand(ICommand command)
        {
            var commandObjects = command.CommandObjects;
            if (commandObjects != null && commandObjects.Count == 1)
            {
                m_CommandObject = commandObjects[0] as IDomainObject;
            }

            var arguments = command.Arguments;
            if (arguments != null)
            {
                m_SourceObjects = arguments["SourceObjects"] as IEnumerable<object>;
                // Any effect other than "copy" or "move" becomes Unknown, which EvaluateParameters
                // rejects as an invalid argument.
                m_Operation = GetOperation(arguments["Effect"] as string);
                m_Area = arguments["Area"] as string;
                // Equals(object, object) is true only for a boxed true, so a null or a string
                // "true" yields false.
                m_InPlaceMove = Equals(arguments["InPlaceMove"], true);
                m_DestinationIndex = (arguments["DestinationIndex"] is int) ? (int)arguments["DestinationIndex"] : -1;
                m_PartitionId = arguments["PartitionId"];
                m_Locations = arguments["Locations"] as IEnumerable<Point>;
            }
        }

        /// <summary>
        /// Programmatic variant that always uses the "child" area, so the command object itself, or
        /// a wiring chart's parent, becomes the destination; m_InPlaceMove stays false.
        /// </summary>
        public CopyMoveCommand(IDomainObject commandObject, IEnumerable<object> sourceObjects,
            HookCallContext operation, 
            int destinationIndex, object partitionId, IEnumerable<Point> locations)
        {
            m_CommandObject = commandObject;
            m_SourceObjects = sourceObjects;
            m_Operation = operation;
            m_Area = "child";
            m_DestinationIndex = destinationIndex;
            m_PartitionId = partitionId;
            m_Locations = locations;
        }

        /// <summary>
        /// Assigned only after a successful non-check execution; check runs leave it unchanged.
        /// </summary>
        public MultiLanguageString UndoText { get; private set; }

        /// <summary>
        /// Determines if UI should be duplicated or moved or if action should be refused.
        /// </summary>
        /// <returns>Information about the copy/move</returns>
        public IEsResult UpdateUI()
        {
            // Check-only path: no write context is opened, and PrepareDestination only asks
            // whether a missing container could be created.
            var copyMoveParams = new CopyMoveParams();
            var result = EvaluateParameters(copyMoveParams);
            if (!result.IsOK) return result;

            return Execute(true, copyMoveParams);
        }

        public IEsResult Execute()
        {
            // Parameters are evaluated again here instead of reusing those from UpdateUI, because
            // PrepareDestination may have replaced the destination in the earlier instance.
            var copyMoveParams = new CopyMoveParams();
            var result = EvaluateParameters(copyMoveParams);
            if (!result.IsOK) return result;

            // The monitor comes from the destination's working context, so evaluation must have
            // set Destination before this line; the write context also receives the operation,
            // destination and sources.
            var monitor = OperationMonitor.Load(DestinationWorkingContext(copyMoveParams));
            using (var opWrite = monitor.EnterWriteContext(
                OperationConstraints.None,
                args: (m_Operation, copyMoveParams.Destination, copyMoveParams.Sources)))
            {
                result = Execute(false, copyMoveParams);
                // The result of the real execution decides whether the write context commits or
                // rolls back.
                return opWrite.CommitOrAbort(result);
            }
        }

        private static HookCallContext GetOperation(string effect)
        {
            switch (effect)
            {
                case "copy": return HookCallContext.Copy;
                case "move": return HookCallContext.Move;
                default:     return HookCallContext.Unknown;
            }
        }

        /// <summary>
        /// Evaluates the passed CopyMoveParams parameters and sets additional internal params for further processing.
        /// </summary>
        private IEsResult EvaluateParameters(CopyMoveParams copyMoveParams)
        {
            // Reset on every evaluation so that positionable mappings from an earlier check do not
            // leak into this run.
            m_SecondarySources = new Dictionary<object, (IPositionable, IDomainObject)>();

            copyMoveParams.ConflictBehavior = CopyMoveConflictBehavior.ThrowException;
            copyMoveParams.EnableProgress = true;
            if (m_Operation == HookCallContext.Unknown)
            {
                return EsResult.InvalidArgument("Invalid Operation/Effect");
            }
            // The destination is resolved before the sources because AddSources needs the
            // destination and the stored partition id to classify positionable sources.
            IEsResult result = SetDestination(copyMoveParams);
            if (!result.IsOK) return result;

            // Sources will be a set of objects that may overlap, e.g. networks with their contained objects,
            // so they are split in a dictionary of unique parent to children relations.
            var sourcesByParent = new Dictionary<IDomainObject, HashSet<IDomainObject>>();
            result = AddSources(sourcesByParent, copyMoveParams.Destination, copyMoveParams["PartitionId"]);
            if (!result.IsOK) return result;

            // Children whose parent may be used instead are aggregated via Consolidate.
            // This loop recursively moves any subordinates to higher aggregation levels.
            var destinationtype = copyMoveParams.Destination.GetObjectType();
            // Repeatedly replaces complete child sets with their parent; the destination type only
            // restricts consolidation once a single group is left.
            ConsolidateSources(sourcesByParent, destinationtype);
            FlattenSources(sourcesByParent, copyMoveParams);

            // As OperationMgr only handles one destination,
            // tell it we can't give a proper index for more than one source
            if (copyMoveParams.Sources.Count > 1)
            {
                // For example, two sources dropped "child" at index 2 still get index 2, but the
                // engine is told it is not the final position.
                copyMoveParams["DestinationIndexIsPositionAfterMove"] = false;
            }
            return EsResult.OK;
        }

        /// <summary>
        /// Executes the copy/move-command, or checks if it's possible only (checkOnly == true).
        /// </summary>
        private IEsResult Execute(bool checkOnly, CopyMoveParams copyMoveParams)
        {
            // May create a container under the destination and redirect Destination to it before
            // the engine runs.
            IEsResult result = PrepareDestination(checkOnly, copyMoveParams);
            if (!result.IsOK) return result;

            var copyMoveResult = DomainCopyMove.Execute(checkOnly, m_Operation, copyMoveParams);

            if (!checkOnly && copyMoveResult.IsOK)
            {
                var undoTextCollector = new Collector();

                var partitionId = copyMoveParams["PartitionId"];
                // Locations are paired by position with m_SourceObjects: the n-th location belongs
                // to the n-th source. A missing list becomes an empty array, so every source then
                // has no location.
                using (var all = (m_Locations ?? new Point[0]).GetEnumerator()) foreach (var original in m_SourceObjects)
                {
                    // When there are fewer locations than sources, the remaining sources get
                    // hasLocations false and keep their position.
                    bool hasLocations = all.MoveNext();

                    object copy = null;
                    if (copyMoveParams.CopyExecuted)
                    {
                        // The copy is looked up by the original domain object. For a positionable
                        // that is not a domain object, the lookup yields nothing, so the copy of
                        // its remembered domain source is wrapped in a new positionable.
                        copy = copyMoveParams.GetCopy(original as IDomainObject);
                        if (copy == null && m_SecondarySources.TryGetValue(original, out var secondaries))
                        {
                            var childCopy = copyMoveParams.GetCopy(secondaries.Item2);
                            copy = secondaries.Item1.CreatePositionableOfCopy(childCopy);
                        }
                    }
                    else if (m_Operation == HookCallContext.Move)
                    {
                        // A move without a copy keeps the original object, so its partition and
                        // location are adjusted in place.
                        copy = original;
                    }

                    var positionable = copy.GetService<IPositionable>();
                    if (positionable != null)
                    {
                        // The partition change happens before the location is set, so the location
                        // applies within the target partition.
                        if (partitionId != null && !Equals(partitionId, PositionHelper.GetPartitionId(positionable)))
                        {
                            result = positionable.MoveToPartition(partitionId);
                            if (!result.IsOK) return result;
                        }
                        // Point inequality compares X and Y, so an object already at the drop
                        // point is not touched.
                        if (hasLocations && PositionHelper.GetLocation(positionable) != all.Current)
                        {
                            result = PositionHelper.SetLocation(positionable, all.Current);
                            if (!result.IsOK) return result;
                        }
                    }
                    // Objects without a result, such as a copy run where no copy was made, are
                    // left out of the undo text.
                    if (copy != null)
                    {
                        undoTextCollector.Add(copy);
                    }
                }
                // The collector receives two keys, one for a single object and one for several,
                // chosen by the operation.
                UndoText = m_Operation == HookCallContext.Move
                    ? undoTextCollector.GetText("UndoMoveObject", "UndoMoveMultiple")
                    : undoTextCollector.GetText("UndoCopyObject", "UndoCopyMultiple");
            }
            return copyMoveResult;
        }

        private IEsResult SetDestination(CopyMoveParams copyMoveParams)
        {
            var partitionId = m_PartitionId;

            // "before" inserts at the command object's sibling index. "after" adds one, so a
            // sibling at index 3 gives index 4. "child" puts the sources inside the command
            // object.
            switch (m_Area)
            {
                case "before":
                    SetParentDestination(copyMoveParams, m_CommandObject);
                    // Tells the engine that the index refers to the position before removal, not
                    // after the move.
                    copyMoveParams["DestinationIndexIsPositionAfterMove"] = false;
                    break;
                case "after":
                    SetParentDestination(copyMoveParams, m_CommandObject);
                    // An index of -1, meaning the command object was not found among its siblings,
                    // stays -1 rather than becoming 0.
                    if (copyMoveParams.DestinationIndex >= 0) copyMoveParams.DestinationIndex += 1;
                    copyMoveParams["DestinationIndexIsPositionAfterMove"] = false;
                    break;
                case "child":
                    // A wiring chart is not used as a container itself: its parent becomes the
                    // destination, and the chart's partition id replaces the one from the
                    // arguments.
                    if (m_CommandObject != null && m_CommandObject.GetObjectType().Id == DomainObjectIds.WiringChart.Type)
                    {
                        copyMoveParams.Destination = m_CommandObject.GetParent();
                        partitionId = m_CommandObject.GetAttribute(DomainObjectIds.Common.Attributes.PartitionId);
                    }
                    else
                    {
                        copyMoveParams.Destination = m_CommandObject;
                    }
                    copyMoveParams.DestinationIndex = m_DestinationIndex;
                    break;
                default:
                    return EsResult.InvalidArgument("Invalid Area");
            }

            // This also catches "before" or "after" when SetParentDestination found no parent or
            // matching relation, as well as a null command object.
            if (copyMoveParams.Destination == null) return EsResult.InvalidArgument("Invalid destination");

            copyMoveParams["InPlaceMove"] = m_InPlaceMove;
            // The key is written only when a partition is known, so later reads of "PartitionId"
            // depend on this line.
            if (partitionId != null) copyMoveParams["PartitionId"] = partitionId;

            return EsResult.OK;
        }

        // Sets the destination to be the parent of the child
        // and the index to be the position of the child in the parents children collection.
        private static void SetParentDestination(CopyMoveParams copyMoveParams, IDomainObject child)
        {
            // A transition or sequencer is first swapped for its condition object. The boolean
            // result is ignored, so even objects that CheckInputObject rejects still yield a
            // parent position.
            CheckInputObject(ref child);

            if (child?.GetParent() is IDomainObject parent)
            {
                var childType = child.GetObjectType();
                // search cascade content containing the child
                foreach (var relation in parent.GetObjectType().GetRelations())
                {
                    // Only multi-valued cascade relations whose target type fits the child are
                    // considered, because only those form an ordered sibling list.
                    if (relation.Kind != DomainIdKind.CascadeRelation) continue;
                    if (relation.Cardinality == 1) continue;
                    if (!childType.IsTypeOf(relation.TargetTypeId)) continue;

                    using (var siblings = parent.GetLinkedObjects(relation.Id))
                    {
                        copyMoveParams.Destination = parent;
                        // The first matching relation wins; IndexOf may return -1 if the child is
                        // not in that list, and the sibling collection is disposed on exit.
                        copyMoveParams.DestinationIndex = siblings.IndexOf(child);
                        break;
                    }
                }
            }
        }

        private IEsResult AddSources(Dictionary<IDomainObject, HashSet<IDomainObject>> sourcesByParent,
                                     IDomainObject destination, object partitionId)
        {
            // Without source objects the operation is reported as unsupported rather than as an
            // empty success.
            if (m_SourceObjects == null) return EsResult.OperationNotSupported;

            bool foundValidSource = false;
            bool foundVariablesOrExpressions = false;

            foreach (var obj in m_SourceObjects)
            {
                IDomainObject source = obj as IDomainObject;
                // Domain objects accepted by CheckInputObject are added directly; objects it
                // rejects, such as jumps or non-regular steps, fall through to the positionable
                // branch.
                if (CheckInputObject(ref source))
                {
                    AddSource(sourcesByParent, source);
                    foundValidSource = true;
                }
                else
                {
                    var positionable = obj.GetService<IPositionable>();
                    if (positionable == null)
                    {
                        // The error message includes the object's name only when it has a
                        // non-empty one.
                        var name = BrowsableHelper.GetName(obj);
                        return string.IsNullOrEmpty(name) 
                               ? new EsResult(ResultCode.CannotCopyOrMoveObject)
                               : new EsResult(ResultCode.CannotCopyOrMoveObject, name);
                    }

                    source = positionable.GetSourceForCopying();
                    if (CheckInputObject(ref source))
                    {
                        AddSource(sourcesByParent, source);
                        // The mapping lets Execute turn the engine's copy of the domain source
                        // back into a positionable for the original object.
                        m_SecondarySources[obj] = (positionable, source);
                    }
                    // The positionable needs real copying instead of a simple in-chart move when
                    // any of these holds: the operation is a copy; the destination and the
                    // positionable's chart have different representatives; a different partition
                    // was requested; or the destination chart has no movable connectors.
                    if (m_Operation != HookCallContext.Move ||
                        !Equals(destination.GetRepresentative(), positionable.GetWiringChart().GetRepresentative()) ||
                        partitionId != null && !Equals(partitionId, PositionHelper.GetPartitionId(positionable)) ||
                        !ChartHasMovableConnectors(destination))
                    {
                        foundVariablesOrExpressions = true;
                    }
                }
            }
            // Fails only when such positionables exist and no directly accepted domain source was
            // found.
            if (foundVariablesOrExpressions && !foundValidSource)
            {
                return new EsResult(ResultCode.CannotCopyOrMoveObject);
            }
            return EsResult.OK;
        }

        private static void AddSource(Dictionary<IDomainObject, HashSet<IDomainObject>> sourcesByParent, IDomainObject source)
        {
            // An object without a parent becomes its own group key.
            var parent = source.GetParent() ?? source;
            HashSet<IDomainObject> children;
            if (!sourcesByParent.TryGetValue(parent, out children))
            {
                children = new HashSet<IDomainObject>();
                sourcesByParent[parent] = children;
            }
            // A null set marks a group that was already consolidated. Adding to it is skipped,
            // because the consolidated parent now stands in for all its children.
            children?.Add(source);
        }

        /// <summary>
        /// Where it is possible to operate at the parent level, let the parent level operation be done.
        /// Note, a complete set of child objects cannot be given for an edge or output even though
        /// the complete set can be implied from the presence of one child.
        /// </summary>
        private static void ConsolidateSources(Dictionary<IDomainObject, HashSet<IDomainObject>> sourcesByParent,
                                                             IDomainObjectType destinationType)
        {
            // Counts groups already consolidated, so that Count minus completeCount approximates
            // the number of live groups.
            int completeCount = 0;
            List<IDomainObject> complete;
            do
            {
                // With two live groups, 2 - 0 gives 2, so a null destination type is passed. Only
                // when one group remains is the destination type applied, which blocks
                // sequence-level folding in that case.
                complete = sourcesByParent.Where(entry =>
                        entry.Value != null && CanConsolidate(entry.Key, entry.Value, sourcesByParent.Count - completeCount == 1 ? destinationType : null)
                    )
                    .Select(entry => entry.Key).ToList();

                foreach (var parent in complete)
                {
                    // Marks the group as handled so that FlattenSources skips it and later passes
                    // ignore it; the parent itself joins its own parent's group for the next pass.
                    sourcesByParent[parent] = null;
                    AddSource(sourcesByParent, parent);
                }

                completeCount += complete.Count;
            }
            while (complete.Count > 0);
        }

        /// <summary>
        /// Adds all remaining sources to the sources of the copy/move parameters.
        /// </summary>
        /// <param name="sourcesByParent">Dictionary of sources grouped by their parents.</param>
        private static void FlattenSources(Dictionary<IDomainObject, HashSet<IDomainObject>> sourcesByParent, CopyMoveParams copyMoveParams)
        {
            // Only live groups contribute; the order follows dictionary enumeration.
            foreach (var entry in sourcesByParent)
            {
                if (entry.Value != null)
                {
                    foreach (var obj in entry.Value)
                    {
                        copyMoveParams.Sources.Add(obj);
                    }
                }
            }
        }

        private static bool CheckInputObject(ref IDomainObject obj)
        {
            // Returns whether the object can be copied as a domain object, and may replace it. A
            // transition becomes its condition and a sequencer its start condition, when they
            // exist. Null and jumps are refused, a step only passes when its kind is regular, and
            // every other type passes.
            switch (obj?.GetObjectType().Id)
            {
                case null:
                    return false;
                case DomainObjectIds.Transition.Type:
                    var parent1 = obj.GetLinkedObject(DomainObjectIds.Transition.Relations.Condition);
                    if (parent1 != null) obj = parent1;
                    return true;
                case DomainObjectIds.Sequencer.Type:
                    var parent2 = obj.GetLinkedObject(DomainObjectIds.Sequencer.Relations.StartCondition);
                    if (parent2 != null) obj = parent2;
                    return true;
                case DomainObjectIds.Jump.Type:
                    return false;
                case DomainObjectIds.Step.Type:
                    return StepKind.Regular.Equals(obj.GetAttribute(DomainObjectIds.Step.Attributes.StepKind));
            }
            return true;
        }

        private static bool ChartHasMovableConnectors(IDomainObject destination)
        {
            // A program is examined through its body, so both a program and its wiring chart can
            // qualify.
            if (destination.IsTypeOf(DomainObjectIds.Program.Type))
            {
                destination = destination.GetLinkedObject(DomainObjectIds.Program.Relations.Body);
            }

            if (destination.IsTypeOf(DomainObjectIds.WiringChart.Type))
            {
                // Only a wiring chart whose margin mode is None counts; any other destination type
                // returns false.
                return MarginMode.None.Equals(destination.GetAttribute(DomainObjectIds.WiringChart.Attributes.MarginMode));
            }
            return false;
        }

        /// <summary>
        /// Checks if a parent operation can be used instead of its children.
        /// </summary>
        /// <param name="parent">The parent whose children are to be consolidated.</param>
        /// <param name="children">The children that are to be consolidated. Not necessarily all children members of the operation.</param>
        /// <param name="destinationType">The type of the destination of the operation. Only operations that can be applied to ALL children are consolidated.</param>
        /// <returns>True when children can be consolidated.</returns>
        private static bool CanConsolidate(IDomainObject parent, HashSet<IDomainObject> children, IDomainObjectType destinationType)
        {
            // Each parent type has its own completeness rule; unlisted parent types are never
            // consolidated.
            switch (parent.GetObjectType().Id)
            {
                case DomainObjectIds.Sequence.Type:
                case DomainObjectIds.SequenceElement.Type:
                    // Requires every element to be among the children, for example elements {a, b,
                    // c} with children {a, b} fail. It is allowed only when no destination type
                    // restriction applies.
                    return (destinationType == null && children.IsSupersetOf(parent.EnumerateLinkedObjects(DomainObjectIds.Sequence.Relations.Elements)));
                case DomainObjectIds.StepSequence.Type:
                    return ((destinationType == null || destinationType.IsTypeOf(DomainObjectIds.TransitionElement.Type)) && children.IsSupersetOf(parent.EnumerateLinkedObjects(DomainObjectIds.StepSequence.Relations.Elements)));
                case DomainObjectIds.TransitionSequence.Type:
                    return ((destinationType == null || destinationType.IsTypeOf(DomainObjectIds.TransitionElement.Type)) && children.IsSupersetOf(parent.EnumerateLinkedObjects(DomainObjectIds.TransitionSequence.Relations.Elements)));
                case DomainObjectIds.JumpBranch.Type:
                    // A jump branch folds only when both its step and its jumps link are present
                    // among the children.
                    return (children.Contains(parent.GetLinkedObject(DomainObjectIds.JumpBranch.Relations.Step)) 
                         && children.Contains(parent.GetLinkedObject(DomainObjectIds.JumpBranch.Relations.Jumps)));
                case DomainObjectIds.ParallelBranch.Type:
                    // A parallel branch folds when its Parent link is selected, or, when
                    // unconstrained, when all its sequences are selected.
                    return (children.Contains(parent.GetLinkedObject(DomainObjectIds.ParallelBranch.Relations.Parent))
                         || (destinationType == null && children.IsSupersetOf(parent.EnumerateLinkedObjects(DomainObjectIds.ParallelBranch.Relations.Sequences))));
                case DomainObjectIds.AlternativeBranch.Type:
                    return ((destinationType == null || destinationType.IsTypeOf(DomainObjectIds.ParallelBranch.Type)) && children.Contains(parent.GetLinkedObject(DomainObjectIds.AlternativeBranch.Relations.Sequences)));
            }
            return false;
        }

        private static IEsResult PrepareDestination(bool checkOnly, CopyMoveParams copyMoveParams)
        {
            IEsResult result = EsResult.OK;
            // Other destination types need no preparation, and the result stays OK.
            switch (copyMoveParams.Destination.GetObjectType().Id)
            {
                case DomainObjectIds.Loupe.Type:
                case DomainObjectIds.LoupeChart.Type:
                    result = ClearInitialLoupeContent(checkOnly, copyMoveParams);
                    break;

                case DomainObjectIds.StepSequence.Type:
                    // Step elements cannot go into a step sequence directly, so a Sequence is
                    // created to receive them; a mixed selection skips this.
                    if (copyMoveParams.Sources.All(source => source.IsTypeOf(DomainObjectIds.StepElement.Type)))
                    {
                        result = CreateMissingDestination(checkOnly, copyMoveParams, DomainObjectIds.Sequence.Type);
                    }
                    break;

                case DomainObjectIds.TransitionSequence.Type:
                    if (copyMoveParams.Sources.All(source => source.IsTypeOf(DomainObjectIds.StepElement.Type)))
                    {
                        result = CreateMissingDestination(checkOnly, copyMoveParams, DomainObjectIds.SequenceElement.Type);
                    }
                    break;

                case DomainObjectIds.ParallelBranch.Type:
                    // A single loop dropped on a parallel branch first gets an alternative branch
                    // to live in.
                    if (copyMoveParams.Sources.Count == 1 && copyMoveParams.Sources[0].IsTypeOf(DomainObjectIds.Loop.Type))
                    {
                        result = CreateMissingDestination(checkOnly, copyMoveParams, DomainObjectIds.AlternativeBranch.Type);
                    }
                    break;
            }
            return result;
        }

        private static IEsResult CreateMissingDestination(bool checkOnly, CopyMoveParams copyMoveParams, int childTypeId)
        {
            // The new container is placed at the requested destination index.
            var childParams = new ObjectParams(childTypeId) { Index = copyMoveParams.DestinationIndex };
            var create = checkOnly ? copyMoveParams.Destination.CanCreateChild(childParams) : copyMoveParams.Destination.CreateChild(childParams);
            if (create.IsOK)
            {
                copyMoveParams.Destination = create.Object;
                // The sources then go into the new container with no specific index.
                copyMoveParams.DestinationIndex = -1;
            }
            return create;
        }

        private static IEsResult ClearInitialLoupeContent(bool checkOnly, CopyMoveParams copyMoveParams)
        {
            // Deletion happens only on real runs; a check never changes the chart and always
            // returns OK.
            if (!checkOnly)
            {
                var representative = copyMoveParams.Destination.GetRepresentative();
                // Only a loupe still in its Empty state has initial connectors that get removed.
                // The removal is triggered when an expression owned by an FC invocation is among
                // the sources.
                if (LoupeState.Empty.Equals(representative.GetAttribute(DomainObjectIds.Loupe.Attributes.State)))
                {
                    var dropSources = copyMoveParams.Sources.Any(obj => obj.GetObjectType().Id == DomainObjectIds.Expression.Type
                      && obj.GetParent().IsTypeOf(DomainObjectIds.FcInvocation.Type));
                    if (dropSources)
                    {
                        var grid = representative.GetLinkedObject(DomainObjectIds.Program.Relations.Body);
                        var connectors = DomainObjectTools.EnumerateLinkedObjects(grid, DomainObjectIds.WiringChart.Relations.IOAssignments);
                        // The connectors are deleted through the function-charts frame resolved
                        // from the destination's working context.
                        var frame = DestinationWorkingContext(copyMoveParams).DlcResolver.Get<IFunctionChartsFrame>();
                        frame.Delete(connectors);
                    }
                }
            }
            return EsResult.OK;
        }

        // Returns the working context of the destination.
        private static IWorkingContext DestinationWorkingContext(CopyMoveParams copyMoveParams)
        {
            return Tools.GetWorkingContext(copyMoveParams.Destination);
        }

        private readonly IEnumerable<object> m_SourceObjects;
        private readonly IDomainObject m_CommandObject;
        private readonly HookCallContext m_Operation;
        private readonly string m_Area;
        private readonly bool m_InPlaceMove;
        /// <summary>
        /// Holds -1 when the arguments gave no integer index.
        /// </summary>
        private readonly int m_DestinationIndex;
        /// <summary>
        /// Requested target partition; a wiring-chart destination overrides it in SetDestination.
        /// </summary>
        private readonly object m_PartitionId;
        private readonly IEnumerable<Point> m_Locations;
        /// <summary>
        /// Maps each non-domain source object to its positionable and the domain object copied for
        /// it; it is filled by AddSources and read by Execute.
        /// </summary>
        private Dictionary<object, (IPositionable, IDomainObject)> m_SecondarySources;
    }
}
