/*
 * Backs a domain type with micro framework objects: deletion, deleted state, parent lookup,
 * context core object, change events, merge ids and a set of modified elements kept in the host's
 * local storage. The host core object anchors everything that needs a persistent identity, since
 * merge ids and local storage keys combine it with the micro object's LocalId. Attribute set 701
 * is served from one of two micro attribute sets, chosen by whether a valid micro type id was
 * supplied.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class MicroImplementation : DomainImplementation
    {
        private readonly MicroTypeId m_MicroTypeId;

        public MicroImplementation(DomainFactory factory, Type implementingType, DomainObjectType domainType,
            MicroTypeId microTypeId, bool supportsModificationTracking)
            : base(factory, implementingType, domainType, supportsModificationTracking)
        {
            m_MicroTypeId = microTypeId;
        }

        public override void DeleteInstance(DomainObject/*!*/ obj)
        {
            var microObject = obj.MicroObject;
            microObject.Delete();
        }

        public override bool IsDeleted(DomainObject obj)
        {
            var microObject = obj.MicroObject;
            // An object that has no micro object is reported as not deleted.
            return microObject != null && microObject.IsDeleted;
        }

        public override bool IsReadOnly(DomainObject/*!*/ obj)
        {
            return false;
        }

        public override CustomAttributeSet GetAttributeSet(DomainObject/*!*/ obj, int attributeSetId)
        {
            // Only set 701 is supported; the backing set is ExtraAttributes when the type id is
            // invalid and TargetAttributes otherwise, and every other id returns null.
            if (attributeSetId == 701)
            {
                var setId = HasExtraAttributes()
                    ? ExtraAttributeData.AttributeSets.ExtraAttributes
                    : TargetAttributeData.AttributeSets.TargetAttributes;

                return new MicroCustomAttributeSet(obj, attributeSetId, setId);
            }

            return null;
        }

        public override object GetAttributeSetDataId(int attributeSetId)
        {
            if (attributeSetId == 701)
            {
                return HasExtraAttributes()
                    ? ExtraAttributeData.AttributeSets.ExtraAttributes
                    : TargetAttributeData.AttributeSets.TargetAttributes;
            }

            return null;
        }

        public override DomainObject GetParent(DomainObject/*!*/ obj)
        {
            var microObject = obj.MicroObject;
            if (microObject == null)
                return null;

            // If this is the host, we need to get the host's parent. So we use the host's core object for the mapping
            if (microObject.IsHost)
                return DomainFactory.Map<DomainObject>(microObject.Host.GetParent(), false);

            return DomainFactory.Map<DomainObject>(microObject.GetParent(), false);
        }

        public override ICoreObject/*!*/ GetContextCoreObject(DomainObject/*!*/ obj)
        {
            var microObject = obj.MicroObject;
            if (microObject == null)
                return null;

            return microObject.Host;
        }

        /// <summary>
        /// Each call returns a fresh, not yet enabled event source.
        /// </summary>
        public override DataEventSource/*!*/ GetDataEventSource()
        {
            return new MicroEventSource();
        }

        public override object GetTypeId()
        {
            return m_MicroTypeId;
        }

        /// <summary>
        /// Built from the host's Guid plus the local id, with newObject false; a domain object
        /// without a micro object has no merge id.
        /// </summary>
        public override DomainMergeId GetMergeId(DomainObject/*!*/ obj)
        {
            var microObject = obj.MicroObject;
            if (microObject == null)
                return null;
            
            return new MergeId(microObject.Host.Guid, microObject.LocalId, false);

        }
        
        /// <summary>
        /// The list lives in the host's local storage under the local id's string form, and null
        /// comes back when nothing was stored.
        /// </summary>
        public override CoreArrayInt32 ReadModifiedElements(DomainObject/*!*/ obj)
        {
            var microObject = obj.MicroObject;
            if (microObject == null)
                return null;

            return (CoreArrayInt32)DataHelper
                .ReadFromLocalStorage(microObject.Host, microObject.LocalId.ToString());
        }

        public override void WriteModifiedElements(DomainObject/*!*/ obj, CoreArrayInt32 modifiedElements)
        {
            // The write goes through GetData(true), and the same key is used that
            // ReadModifiedElements reads.
            var microObject = DataHelper.ToMicroObject(obj.GetData(true));
            DataHelper.WriteToLocalStorage(microObject.Host, microObject.LocalId.ToString(), modifiedElements);
        }

        private bool HasExtraAttributes()
        {
            return m_MicroTypeId == MicroTypeId.InvalidId;
        }

        /// <summary>
        /// Identifies a micro object across sessions by host Guid, local id and a new-object flag;
        /// Equals and GetHashCode use all three fields, so equal ids hash equally.
        /// </summary>
        public sealed class MergeId : DomainMergeId
        {
            private readonly Guid m_Guid;
            private readonly LocalObjectId m_LocalId;
            private readonly bool m_NewObject;

            public MergeId(Guid guid, LocalObjectId localId, bool newObject)
            {
                m_Guid = guid;
                m_LocalId = localId;
                m_NewObject = newObject;
            }

            public override bool Equals(object obj)
            {
                if (obj is MergeId mergeId)
                {
                    return mergeId.m_Guid == m_Guid && mergeId.m_LocalId == m_LocalId &&
                           mergeId.m_NewObject == m_NewObject;
                }

                return false;
            }

            public override int GetHashCode()
            {
                return m_Guid.GetHashCode() ^ m_LocalId.GetHashCode() ^ m_NewObject.GetHashCode();
            }

            /// <summary>
            /// Finds the host by Guid and then the micro instance by local id in that persistence's
            /// micro context; a host that is not found yields null.
            /// </summary>
            public override DomainObject Resolve(ICorePersistence/*!*/ persistence)
            {
                var coreObject = Tools.LookupInstanceByGuid(persistence, m_Guid);
                if (coreObject == null)
                    return null;
                
                var microContext = persistence.WorkingContext.LoadMicroContext();
                return DomainFactory.Map<DomainObject>(microContext.LookupInstance(coreObject, m_LocalId), false);
            }
        }
    }
}
