/*
 * Walks a freshly copied object tree alongside its source tree and records a copy hook item for
 * each copy whose type the traversal guide selects, pairing the copy with its parent and its
 * source. The guide decides which relations of each type are followed; the walk recurses
 * depth-first through single-valued relations, through stable multi-valued relations by matching
 * positions, and through unstable ones by mapping each source child to its copy via the copy
 * lookup. Guide and copy lookup must be set before calling.
 */
using System;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Collects domain objects for a hook which is to be executed as the result of a copy operation.
    /// </summary>
    internal sealed class CopyHookObjectCollector : HookObjectCollector
    {
        /// <summary>
        /// Gets or sets the lookup function for copies.
        /// </summary>
        public Func<DomainObject, DomainObject> CopyLookup { get; set; }


        /// <summary>
        /// Traverses the specified parent object and adds its children. 
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="sourceParent">The source parent object.</param>
        /// <param name="groupId">The ID of the (CFC) object which has been copied.</param>
        public void AddChildren(DomainObject parent, DomainObject sourceParent, int groupId)
        {
            // With no guide the null-conditional yields null, so nothing is collected and parent's
            // type is not read.
            var relations = Guide?.GetTraversedRelations(parent.DomainType);

            if (relations != null)
            {
                foreach (var relation in relations)
                {
                    if (relation.Cardinality == 1)
                    {
                        // Single-valued relation.

                        var child = parent.GetLinkedObject(relation.Id);

                        if (child != null)
                        {
                            var sourceChild = sourceParent.GetLinkedObject(relation.Id);

                            if (Guide.IsSelectedType(child.DomainType))
                            {
                                // Every item gets the same group ID, the copied root's ID, so
                                // GetAggregatedObjects can later pick out this whole subtree.
                                Add(child.DomainType, new CopyHookItem(child, parent, sourceChild) { GroupId = groupId });
                            }

                            // Recursion happens even when the child's type is not selected, so
                            // selected descendants below unselected types are still reached.
                            AddChildren(child, sourceChild, groupId);
                        }
                    }
                    else
                    {
                        // Multi-valued relation.

                        if (relation.Stable)
                        {
                            // Stable order: pair the copies with their sources by position.

                            using (var children = parent.GetLinkedObjects(relation.Id))
                            using (var sourceChildren = sourceParent.GetLinkedObjects(relation.Id))
                            {
                                // The key of each pair is the copy and the value its source,
                                // matched by position.
                                foreach (var pair in children.Pair(sourceChildren))
                                {
                                    var child = (DomainObject)pair.Key;

                                    // Pairs without a copy are skipped together with their
                                    // subtrees.
                                    if (child != null)
                                    {
                                        var sourceChild = (DomainObject)pair.Value;

                                        if (Guide.IsSelectedType(child.DomainType))
                                        {
                                            Add(child.DomainType, new CopyHookItem(child, parent, sourceChild) { GroupId = groupId });
                                        }

                                        AddChildren(child, sourceChild, groupId);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Here the order may differ between copy and source, so the source
                            // side is enumerated and each copy is looked up instead of matched by
                            // position.
                            using (var children = sourceParent.GetLinkedObjects(relation.Id))
                            {
                                foreach (DomainObject sourceChild in children)
                                {
                                    // Invoking the lookup throws if CopyLookup was never set; a
                                    // null result skips this source child and everything below it.
                                    var child = CopyLookup(sourceChild);

                                    if (child != null)
                                    {
                                        if (Guide.IsSelectedType(child.DomainType))
                                        {
                                            Add(child.DomainType, new CopyHookItem(child, parent, sourceChild) { GroupId = groupId });
                                        }

                                        AddChildren(child, sourceChild, groupId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
