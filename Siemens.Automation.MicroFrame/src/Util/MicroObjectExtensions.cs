using System;
using System.Collections.Generic;

namespace Siemens.Automation.MicroFrame.Util
{
    /// <summary>
    /// Provides extension methods for the <see cref="IMicroObject"/> interface.
    /// </summary>
    public static class MicroObjectExtensions
    {
        /// <summary>
        /// Returns an enumerable collection with the objects linked through the specified relation.
        /// </summary>
        public static IEnumerable<IMicroObject> EnumerateLinkedObjects(this IMicroObject microObject, MicroRelationId relationId)
        {
            // In an iterator this check and the lookup run on first enumeration. The collection is
            // disposed when enumeration ends or when the enumerator is disposed.
            if (microObject == null)
                throw new ArgumentNullException(nameof(microObject));

            using (var collection = microObject.TryGetLinkedObjects(relationId))
            {
                // A null result gives an empty sequence.
                if (collection != null)
                {
                    foreach (var x in collection)
                        yield return x;
                }
            }
        }

        /// <summary>
        /// Returns an enumerable collection containing the aggregated children of the object.
        /// </summary>
        public static IEnumerable<IMicroObject> EnumerateAggregatedObjects(this IMicroObject microObject, bool recursive)
        {
            if (microObject == null)
                throw new ArgumentNullException(nameof(microObject));

            // Pre-order: each child is yielded before its descendants. Only aggregation relations
            // are followed, and each level's collection stays open while its descendants are
            // enumerated.
            foreach (var info in microObject.GetObjectType().GetRelations())
            {
                if (info.Kind != MicroRelationKind.Aggregation)
                    continue;

                using (var children = microObject.TryGetLinkedObjects(info.Id))
                {
                    if (children == null)
                        continue;

                    foreach (var child in children)
                    {
                        yield return child;

                        if (recursive)
                        {
                            foreach (var c in EnumerateAggregatedObjects(child, true))
                                yield return c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a value indicating if the object has linked objects on the specifed relation.
        /// </summary>
        public static bool HasLinkedObjects(this IMicroObject microObject, MicroRelationId relationId)
        {
            if (microObject == null)
                throw new ArgumentNullException(nameof(microObject));

            // Only the first link is probed, so the collection is never enumerated.
            return microObject.GetLinkedObject(relationId, 0) != null;
        }

        /// <summary>
        /// Finds the specified parent object of the object in the containment tree.
        /// </summary>
        public static IMicroObject FindParent(this IMicroObject microObject, MicroTypeId typeId)
        {
            // This overload excludes the object itself and throws when no ancestor of the type
            // exists.
            return FindParent(microObject, typeId, false, true);
        }

        /// <summary>
        /// Finds the specified parent object of the object in the containment tree.
        /// </summary>
        public static IMicroObject FindParent(this IMicroObject microObject, MicroTypeId typeId, bool includeStartObject, bool throwOnError)
        {
            if (microObject == null)
            {
                if (throwOnError)
                    throw new ArgumentNullException(nameof(microObject));

                return null;
            }

            // With includeStartObject false, the first pass steps to the parent without testing
            // the start object; after that every ancestor is tested.
            while (!includeStartObject || !microObject.IsTypeOf(typeId))
            {
                microObject = microObject.GetParent();
                if (microObject == null)
                {
                    if (throwOnError)
                        throw new InvalidOperationException($"No object of type '{typeId}' found");

                    return null;
                }

                includeStartObject = true;
            }

            return microObject;
        }

        /// <summary>
        /// Determines if the object is structural child of another object.
        /// </summary>
        public static bool IsAggregated(this IMicroObject microObject, IMicroObject ancestor)
        {
            return IsAggregated(microObject, ancestor, default(MicroTypeId));
        }

        /// <summary>
        /// Determines if the object is structural child of another object.
        /// </summary>
        public static bool IsAggregated(this IMicroObject microObject, IMicroObject ancestor, MicroTypeId stopTypeId)
        {
            // The start object itself counts, so an object is aggregated in itself. The walk stops
            // at the first object of stopTypeId without comparing it, so an ancestor of that type
            // is never found. The default type id means there is no stop.
            while (microObject != null && (stopTypeId == default(MicroTypeId) || !microObject.IsTypeOf(stopTypeId)))
            {
                if (microObject.Equals(ancestor))
                    return true;

                microObject = microObject.GetParent();
            }
            return false;
        }

        /// <summary>
        /// Walks through a tree of objects in depth first order.
        /// </summary>
        public static void DepthFirstSearch(this IMicroObject microObject, Func<IMicroObject, bool> visitor)
        {
            // This is not an iterator, so the check fires at once.
            if (microObject == null)
                throw new ArgumentNullException(nameof(microObject));

            // A false return skips only that object's subtree; its siblings are still visited.
            if (!visitor(microObject))
                return;

            foreach (var relation in microObject.GetObjectType().GetRelations())
            {
                if (relation.Kind != MicroRelationKind.Aggregation)
                    continue;

                using (var linkedObjects = microObject.TryGetLinkedObjects(relation.Id))
                {
                    if (linkedObjects == null)
                        continue;

                    foreach (var obj in linkedObjects)
                        DepthFirstSearch(obj, visitor);
                }
            }
        }
    }
}
