/*
 * Abstract contract for reaching one relation of a domain object, used to read linked objects or
 * collections, create child instances, edit links and expose the underlying relation id.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal abstract class RelationDataAccess
    {
        public abstract DomainObject GetLinkedObject(DomainObject/*!*/ obj);

        public abstract DomainCollection GetLinkedObjects(DomainObject/*!*/ obj, DomainCollectionKind kind);

        public abstract void PersistInstance(DomainObject/*!*/ child, DomainImplementation/*!*/ childImplementation,
            int index, object instanceId);

        public abstract int InsertLink(DomainObject/*!*/ obj, DomainObject/*!*/ linkTarget, int index);
        public abstract void RemoveLinks(DomainObject/*!*/ obj);

        public abstract void RearrangeLinks(DomainObject/*!*/ obj, IList<int> fromIndices, int toIndex,
            bool toEffective);

        /// <summary>
        /// Returns the data-layer relation id, such as the micro relation id in
        /// MicroRelationAccess.
        /// </summary>
        public abstract object GetDataId();
    }
}
