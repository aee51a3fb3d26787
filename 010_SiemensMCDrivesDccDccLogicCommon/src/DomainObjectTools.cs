using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic
{
    /// <summary>
    /// Type checks and relation walks on chart domain objects.
    /// </summary>
    public static class DomainObjectTools
    {
        /// <summary>
        /// True when the object's type is one of the given types or derives from one of them.
        /// </summary>
        public static bool IsTypeOf(this IDomainObject domainObject, params int[] typeIds)
        {
            IDomainObjectType objectType = domainObject.GetObjectType();
            return typeIds.Any(objectType.IsTypeOf);
        }

        /// <summary>
        /// The objects linked to the given object by the relation, in the relation's order, those
        /// the condition accepts when one is given.
        /// </summary>
        public static List<IDomainObject> EnumerateLinkedObjects(this IDomainObject domainObject, int relationId, Condition conditionOrNull = null)
        {
            using (var linkedObjects = conditionOrNull == null
                ? domainObject.GetLinkedObjects(relationId)
                : domainObject.GetLinkedObjects(relationId, new DomainCollectionParams(DomainCollectionKind.Snapshot, conditionOrNull)))
            {
                return linkedObjects.ToList();
            }
        }

        /// <summary>
        /// The first object linked by the relation that the condition accepts, or null.
        /// </summary>
        public static IDomainObject GetFirstLinkedObject(this IDomainObject domainObject, int relationId, Condition condition)
        {
            return domainObject.EnumerateLinkedObjects(relationId, condition).FirstOrDefault();
        }

        /// <summary>
        /// Number of objects linked to the given object by the relation.
        /// </summary>
        public static int GetLinkedObjectCount(this IDomainObject domainObject, int relationId)
        {
            using (var linkedObjects = domainObject.GetLinkedObjects(relationId))
            {
                return linkedObjects.Count;
            }
        }
    }
}
