using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Collects domain objects for hook execution (but not for object copyings).
    /// </summary>
    internal sealed class StandardHookObjectCollector : HookObjectCollector
    {
        /// <summary>
        /// Traverses the specified parent object and adds its children. 
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="groupId">The ID of the (CFC) object whose children are collected.</param>
        public void AddChildren(DomainObject parent, int groupId)
        {
            // This is the same traversal as in the copy collector, but without pairing to source
            // objects.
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
                            // Unselected children are still descended into, so selected objects
                            // below them are collected.
                            if (Guide.IsSelectedType(child.DomainType))
                            {
                                // Every item carries the group ID, which GetAggregatedObjects
                                // later selects by.
                                Add(child.DomainType, new HookItem(child, parent) { GroupId = groupId });
                            }

                            AddChildren(child, groupId);
                        }
                    }
                    else
                    {
                        // Multi-valued relation.

                        using (var children = parent.GetLinkedObjects(relation.Id))
                        {
                            // The foreach cast requires every linked object to be a DomainObject;
                            // any other type throws InvalidCastException.
                            foreach (DomainObject child in children)
                            {
                                if (Guide.IsSelectedType(child.DomainType))
                                {
                                    Add(child.DomainType, new HookItem(child, parent) { GroupId = groupId });
                                }

                                AddChildren(child, groupId);
                            }
                        }
                    }
                }
            }
        }
    }
}
