/*
 * Implements one micro relation for domain objects: reading single links or collections, creating
 * child instances in the relation, and inserting, removing or reordering links. A transient access
 * builds its collection directly from the domain object, and the others wrap the micro collection
 * chosen by collection kind. Link targets are resolved through the domain layer using the
 * configured target type id.
 */
using System.Collections.Generic;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class MicroRelationAccess : RelationDataAccess
    {
        private readonly MicroRelationId m_MicroRelationId;
        private readonly int m_TargetTypeId;
        private readonly bool m_Transient;

        /// <summary>
        /// The target type id stays 0 and transient stays false with this constructor.
        /// </summary>
        public MicroRelationAccess(MicroRelationId microRelationId)
        {
            m_MicroRelationId = microRelationId;
        }

        public MicroRelationAccess(MicroRelationId microRelationId, int targetTypeId, bool transient = false)
        {
            m_MicroRelationId = microRelationId;
            m_TargetTypeId = targetTypeId;
            m_Transient = transient;
        }

        public override DomainObject GetLinkedObject(DomainObject obj)
        {
            var microObject = obj.MicroObject;
            if (microObject == null)
                return null;

            // The linked micro object is mapped to a domain object first, which then resolves the
            // actual target for obj and the target type.
            var link = microObject.GetLinkedObject(m_MicroRelationId);
            var assocTarget = DomainFactory.Map<DomainObject>(link, false);
            if (assocTarget == null)
                return null;

            return assocTarget.ResolveLinkTarget(obj, m_TargetTypeId);
        }

        public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
        {
            // Transient collections are created even when obj has no micro object.
            if (m_Transient)
                return new MicroDomainCollectionTransient(obj, m_MicroRelationId, kind, m_TargetTypeId);

            var microObject = obj.MicroObject;
            if (microObject == null)
                return null;

            var microCollection = DataHelper.GetMicroObjectCollection(microObject, m_MicroRelationId, kind);
            if (microCollection == null)
                return null;

            return new MicroDomainCollection(obj, microCollection, kind, m_TargetTypeId);
        }

        public override void PersistInstance(DomainObject/*!*/ child, DomainImplementation/*!*/ childImplementation,
            int index, object instanceId)
        {
            // The parent's data is fetched with GetData(true) because a micro instance needs a
            // micro parent to be created under.
            var parent = DataHelper.ToMicroObject(child.Parent.GetData(true));
            var typeId = (MicroTypeId)childImplementation.GetTypeId();

            // Creates the instance at index in this relation, passing instanceId through, then
            // binds it to the child domain object with ApplyData.
            var newDataObject = parent.Context.CreateInstance(parent, m_MicroRelationId, typeId, instanceId, index,
                null);

            child.ApplyData(childImplementation, newDataObject);
        }

        public override int InsertLink(DomainObject/*!*/ obj, DomainObject/*!*/ linkTarget, int index)
        {
            var microObject = DataHelper.ToMicroObject(obj.GetData(true));
            var microTarget = DataHelper.ToMicroObject(linkTarget.GetData(true));
            // Returns whatever index the micro object reports for the inserted link.
            return microObject.InsertLink(m_MicroRelationId, microTarget, index);
        }

        public override void RemoveLinks(DomainObject/*!*/ obj)
        {
            var microObject = DataHelper.ToMicroObject(obj.GetData(true));
            microObject.RemoveLinks(m_MicroRelationId);
        }

        public override void RearrangeLinks(DomainObject/*!*/ obj, IList<int> fromIndices, int toIndex,
            bool toEffective)
        {
            var microObject = DataHelper.ToMicroObject(obj.GetData(true));
            microObject.RearrangeLinks(m_MicroRelationId, fromIndices, toIndex, toEffective);
        }

        public override object GetDataId()
        {
            return m_MicroRelationId;
        }
    }
}
