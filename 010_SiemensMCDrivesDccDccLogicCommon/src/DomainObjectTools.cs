using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Type checks and relation walks on chart domain objects.
    /// </summary>
    public static class DomainObjectTools
    {
        /// <summary>
        /// True when the object's type is the given type or derives from it.
        /// </summary>
        public static bool IsTypeOf(this IDomainObject domainObject, int typeId)
        {
            return domainObject.GetObjectType().IsTypeOf(typeId);
        }

        /// <summary>
        /// The objects linked to the given object by the relation, in the relation's order.
        /// </summary>
        public static List<IDomainObject> EnumerateLinkedObjects(this IDomainObject domainObject, int relationId)
        {
            using (var linkedObjects = domainObject.GetLinkedObjects(relationId))
            {
                return linkedObjects.ToList();
            }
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
