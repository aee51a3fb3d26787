/*
 * Maps a domain relation onto a core relation. Links are read from the object's core object, while
 * persisting, inserting and removing links go through the core data obtained with GetData(true).
 * Linked core objects are mapped back to domain objects through DomainFactory and resolved against
 * the target type id; multi-valued reads return a CoreDomainCollection. Rearranging goes through
 * the micro object with a separate micro relation id, which only the three-argument constructor
 * sets.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class CoreRelationAccess : RelationDataAccess
    {
        #region Public Construction

        /// <summary>
        /// With this constructor, m_MicroRelationId and m_TargetTypeId keep their defaults, so
        /// target resolution uses type id 0.
        /// </summary>
        public CoreRelationAccess(RelationId coreRelationId)
        {
            m_CoreRelationId = coreRelationId;
        }

        public CoreRelationAccess(RelationId coreRelationId, MicroRelationId microRelationId, int targetTypeId)
        {
            m_CoreRelationId = coreRelationId;
            m_MicroRelationId = microRelationId;
            m_TargetTypeId = targetTypeId;
        }

        #endregion

        #region RelationDataAccess Members

        public override DomainObject GetLinkedObject(DomainObject obj)
        {
            ICoreObject coreObject = obj.CoreObject;

            if (coreObject == null)
            {
                return null;
            }

            ICoreObject     linkTarget = coreObject.GetLinkedObject(m_CoreRelationId,
                                                                    GetLinkedObjectsFlags.None);
            // If mapping yields no domain object, the link reads as null.
            DomainObject    domainObject = DomainFactory.Map<DomainObject>(linkTarget, false);

            if (domainObject == null)
            {
                return null;
            }

            // The mapped object is passed through ResolveLinkTarget together with the requesting
            // object and m_TargetTypeId, and that result is returned.
            return domainObject.ResolveLinkTarget(obj, m_TargetTypeId);
        }

        public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
        {
            ICoreObject coreObject = obj.CoreObject;

            if (coreObject == null)
            {
                return null;
            }

            // A null core collection from DataHelper is passed on as null instead of an empty
            // domain collection.
            ICoreObjectCollection coreObjectCollection = DataHelper.GetCoreObjectCollection(coreObject,
                m_CoreRelationId, null, kind);

            if (coreObjectCollection == null)
            {
                return null;
            }

            return new CoreDomainCollection(obj, coreObjectCollection, kind, m_TargetTypeId);
        }

        public override void PersistInstance(DomainObject child, DomainImplementation childImplementation,
                                             int index, object instanceId)
        {
            // The core child is created under the core object of the child's parent, at index in
            // this relation, with the type id of childImplementation; GetTypeId must return a
            // TypeId or the cast throws. The core object is then bound to the domain child, and
            // the child's data is switched to it, in that order.
            ICoreObject     coreObject = DataHelper.ToCoreObject(child.Parent.GetData(true));
            TypeId          typeId = (TypeId)childImplementation.GetTypeId();
            CreateParams    createParams = DataHelper.GetCreateParams(instanceId);

            ICoreObject coreChild = Tools.CreateCoreObject(coreObject, m_CoreRelationId,
                typeId, index, createParams);

            DomainFactory.SetBusinessLogic(coreChild, child);
            child.ApplyData(childImplementation, coreChild);
        }

        public override int InsertLink(DomainObject obj, DomainObject linkTarget, int index)
        {
            var coreObject = DataHelper.ToCoreObject(obj.GetData(true));
            var coreChild = DataHelper.ToCoreObject(linkTarget.GetData(true));

            // A negative index appends with AddLink, and zero or more inserts at that position;
            // the returned int comes from the core call.
            if (index >= 0)
            {
                return coreObject.InsertLink(m_CoreRelationId, coreChild, index);
            }
            
            return coreObject.AddLink(m_CoreRelationId, coreChild);
        }

        public override void RemoveLinks(DomainObject obj)
        {
            var coreObject = DataHelper.ToCoreObject(obj.GetData(true));

            coreObject.RemoveLinks(m_CoreRelationId);
        }

        public override void RearrangeLinks(DomainObject obj, IList<int> fromIndices,
                                            int toIndex, bool toEffective)
        {
            // Rearranging works on the micro object, not the core object, and uses
            // m_MicroRelationId.
            var microObject = DataHelper.ToMicroObject(obj.GetData(true));
            microObject.RearrangeLinks(m_MicroRelationId, fromIndices, toIndex, toEffective);
        }        

        public override object GetDataId()
        {
            // The core RelationId serves as the data id; CoreEventSource maps link changes through
            // the same relation id.
            return m_CoreRelationId;
        }

        #endregion

        #region Private Fields

        private readonly RelationId m_CoreRelationId;
        private readonly MicroRelationId m_MicroRelationId;
        private readonly int m_TargetTypeId;
        #endregion
    }
}
