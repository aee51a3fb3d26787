using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Provides a base class for a domain object collector used by hook execution.
    /// </summary>
    internal abstract class HookObjectCollector
    {
        /// <summary>
        /// One list per exact type ID; the type is kept so that lists can be filtered with
        /// IsTypeOf.
        /// </summary>
        private sealed class ObjectList : PEArray<HookItem>
        {
            public DomainObjectType Type;
        }


        private readonly Dictionary<int, ObjectList> m_ObjectsByType;


        /// <summary>
        /// Initializes a new instance of the <see cref="HookObjectCollector"/> class.
        /// </summary>
        protected HookObjectCollector()
        {
            m_ObjectsByType = new Dictionary<int, ObjectList>();
        }


        /// <summary>
        /// Gets or sets the traversal guide which is used for collection.
        /// </summary>
        public TraversalGuide Guide { get; set; }


        /// <summary>
        /// Adds the specified hook item into the collector.
        /// </summary>
        /// <param name="type">The type of the object to add.</param>
        /// <param name="item">The item to add.</param>
        public void Add(DomainObjectType type, HookItem item)
        {
            var typeId = type.Id;
            var list = m_ObjectsByType.GetValue(typeId);

            if (list == null)
            {
                list = new ObjectList { Type = type };
                m_ObjectsByType[typeId] = list;
            }

            // Items are appended in call order. The readers below assume that roots come first and
            // that items of one group are adjacent in each list.
            list.Add(item);
        }

        /// <summary>
        /// Gets all tracked domain objects.
        /// </summary>
        /// <param name="typeId">The type ID of the objects to select or 0 to select all.</param>
        /// <param name="rootOnly">A value indicating whether only roots should be selected.</param>
        /// <returns>An enumeration of domain objects.</returns>
        public IEnumerable<HookItem> GetObjects(int typeId, bool rootOnly)
        {
            // Lazy iterator: adding an item of a type not yet collected changes the dictionary and
            // breaks any running enumeration. The order across types follows the dictionary and is
            // not fixed.
            foreach (var entry in m_ObjectsByType)
            {
                var list = entry.Value;

                // A type ID of 0 selects every list; otherwise only lists whose type passes
                // IsTypeOf are included.
                if (typeId == 0 || list.Type.IsTypeOf(typeId))
                {
                    foreach (var item in list)
                    {
                        if (rootOnly && !item.IsRoot)
                        {
                            // This is 'break', not 'continue': the first non-root item ends the
                            // list, so roots placed after it are never returned.
                            break;
                        }

                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the objects within the subplan rooted at the specified item (to be used within hook execution).
        /// </summary>
        /// <param name="rootObject">The item which represents the root within the subplan whose objects are to be selected.</param>
        /// <param name="typeId">The type ID of the objects to select or 0 to select all. </param>
        /// <returns>An enumeration of domain objects.</returns>
        public IEnumerable<HookItem> GetAggregatedObjects(HookItem rootObject, int typeId)
        {
            if (rootObject == null)
            {
                throw new ArgumentNullException(nameof(rootObject));
            }
            // Only root items carry a RootId that identifies a group.
            if (rootObject.IsRoot == false)
            {
                throw new ArgumentException("The passed item does not represent a root object");
            }

            return GetAggregatedObjects(rootObject.RootId, typeId);
        }

        /// <summary>
        /// Gets the objects within the subplan rooted at the specified root which has been obtained by 
        /// calling <see cref="HookItem.RootId"/>.
        /// </summary>
        /// <param name="rootId">The ID of the subplan's root object.</param>
        /// <param name="typeId">The type ID of the objects to select or 0 to select all. </param>
        /// <returns>An enumeration of domain objects.</returns>
        public IEnumerable<HookItem> GetAggregatedObjects(int rootId, int typeId)
        {
            foreach (var entry in m_ObjectsByType)
            {
                var list = entry.Value;

                if (typeId == 0 || list.Type.IsTypeOf(typeId))
                {
                    var index = list.FindSection(rootId, item => item.GroupId);

                    // Reads the contiguous run of items with this group ID, stopping at the first
                    // other ID or the end of the list.
                    while (index < list.Count && list[index].GroupId == rootId)
                    {
                        yield return list[index];
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the specified object type is selected (otherwise, collection may not be working).
        /// </summary>
        /// <param name="objectCollector">The object collector.</param>
        /// <param name="typeId">The type to check.</param>
        public static void CheckIfReady(HookObjectCollector objectCollector, int typeId)
        {
            // Throws when there is no collector, no guide, or the type is not selected, since no
            // data would have been collected.
            if (objectCollector == null || objectCollector.Guide == null || objectCollector.Guide.IsSelectedType(typeId) == false)
            {
                throw new InvalidOperationException(string.Format("No data available for object type ID '{0}' (data is available during the execution phase for registered object types only)", typeId));
            }
        }
    }
}
