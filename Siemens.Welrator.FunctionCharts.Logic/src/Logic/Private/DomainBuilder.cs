using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UserProjectManagement.BL.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Wrapper for initializing DomainObjects by using the ObjectParams.
    /// </summary>
    abstract class DomainBuilder
    {
        /// <summary>
        /// The initializer exists only after InitDomainObject has run. Until then DomainObject is
        /// null, and ApplyDomainObject, Persist, ReadValue and OverwriteAttributes dereference
        /// m_Initializer without a check.
        /// </summary>
        readonly ObjectParams m_ObjectParams;
        readonly int m_AggregationId;
        readonly AttributeMode m_AttributeMode;
        DomainObject m_Parent;
        /// <summary>
        /// Stays -1 unless set, and is handed unchanged to the parent relation as the insert index.
        /// </summary>
        int m_Index = -1;

        DomainInitializer m_Initializer;

        protected DomainBuilder(ObjectParams objectParams, DomainObject parent, int aggregationId, AttributeMode mode = AttributeMode.Init)
        {
            // A null argument becomes an empty ObjectParams, so later reads of m_ObjectParams need
            // no null check.
            m_ObjectParams = objectParams ?? new ObjectParams();
            m_Parent = parent;
            m_AggregationId = aggregationId;
            m_AttributeMode = mode;
        }

        public ObjectParams ObjectParams
        {
            get { return m_ObjectParams; }
        }

        public DomainObject Parent
        {
            get { return m_Parent; }
        }

        public int AggregationId
        {
            get { return m_AggregationId; }
        }

        public int Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        public DomainObject DomainObject
        {
            get { return (m_Initializer != null) ? m_Initializer.DomainObject : null; }
        }

        /// <summary>
        /// Applies the given parent by notifying it to the builder and the contained domain object.
        /// </summary>
        public void ApplyParent(DomainObject parent)
        {
            m_Parent = parent;
            if (m_Initializer != null)
            {
                m_Initializer.DomainObject.ApplyParent(parent);
            }
        }

        /// <summary>
        /// Applies the given <see cref="DomainObject"/> by notifying it to the builder.
        /// </summary>
        public void ApplyDomainObject(DomainObject domainObject)
        {
            m_Initializer.DomainObject = domainObject;
        }

        /// <summary>
        /// Persists the wrapped domain object.
        /// </summary>
        /// <param name="instanceId">the instance id or null</param>
        public IEsResult Persist(Object instanceId)
        {
            // A null or OK result from PrePersist lets persisting continue. Any other result stops
            // it before anything is written.
            IEsResult result = PrePersist();
            if (!EsResultHelper.IsNullOrOK(result))
            {
                return result;
            }
            // Persist the instance
            DomainImplementation implementation = ((BuilderImplementation) m_Initializer.DomainObject.Implementation).RealImplementation;
            // The instance is placed in its parent before the aggregation attributes are
            // committed. A failing commit therefore returns after persisting has already happened.
            PersistInstance(implementation, instanceId);
            // Commit the aggregation attributes
            result = m_Initializer.CommitValues();
            if (!result.IsOK)
            {
                return result;
            }
            m_Initializer.CommitCustomValues(false);
            // Maintain Consistency
            (m_Initializer.DomainObject as IConsistencyMaintainer)?.MaintainConsistency(MaintenanceTriggers.Create);
            result = PostPersist();
            return result;
        }

        /// <summary>
        /// Overriden in concrete classes for providing a customized pre-persist step.
        /// </summary>
        protected virtual IEsResult PrePersist()
        {
            return EsResult.OK;
        }

        /// <summary>
        /// Persists the wrapped <see cref="DomainObject"/> in its parent.
        /// </summary>
        protected virtual void PersistInstance(DomainImplementation implementation, object instanceId)
        {
            DomainRelation relation = Parent.Implementation.GetRelation(m_AggregationId);
            relation.PersistInstance(m_Initializer.DomainObject, implementation, m_Index, instanceId);
        }

        /// <summary>
        /// Overriden in concrete classes for providing a customized post-persist step.
        /// </summary>
        protected virtual IEsResult PostPersist()
        {
            return EsResult.OK;
        }

        /// <summary>
        /// Overwrites aggregation attributes of already persisted object with
        /// attributes being given in building parameters.
        /// </summary>
        public IEsResult OverwriteAttributes(bool force)
        {
            // Commits only when forced, when the initializer holds values, or when target
            // attributes were given. The result is null both on success and when nothing was done,
            // as with IsNullOrOK.
            if (force || (m_Initializer != null && m_Initializer.Count > 0) ||
                (m_ObjectParams.TargetAttributes != null && m_ObjectParams.TargetAttributes.Count > 0))
            {
                // Set the aggregation attributes
                IEsResult result = m_Initializer.CommitValues();
                if (!result.IsOK)
                {
                    return result;
                }
                // The custom-value flag is true here and false on the first persist.
                m_Initializer.CommitCustomValues(true);
            }
            return null;
        }

        public string GetName()
        {
            string name = (m_Initializer != null) ? m_Initializer.DomainObject.Name : null;
            // Falls back to the Name attribute of the params when there is no initializer or its
            // name is empty.
            return (string.IsNullOrEmpty(name)) ? m_ObjectParams.GetAttribute(DomainObjectIds.Common.Attributes.Name) as string : name;
        }

        /// <summary>
        /// Retrieves the attribute value with the specified ID from initializer.
        /// </summary>
        public virtual object ReadValue(DomainObject obj, int attributeId)
        {
            object attribute = m_Initializer.GetValue(attributeId);
            // Only the Name attribute has a fallback. Other missing values stay null.
            if (attributeId == DomainObjectIds.Common.Attributes.Name && attribute == null)
            {
                // Fallback
                attribute = m_ObjectParams.GetAttribute(DomainObjectIds.Common.Attributes.Name) as string;
            }
            return attribute;
        }

        /// <summary>
        /// Returns the dictionary of user defined attributes.
        /// </summary>
        public virtual IDictionary<string, object> GetTargetAttributes(DomainObject obj)
        {
            return m_ObjectParams.TargetAttributes;
        }

        public virtual IList<DomainBuilder> GetLinkedBuilders(DomainObject obj, int relationId)
        {
            return null;
        }

        public virtual DomainObject GetLinkedObject(DomainObject obj, int relationId)
        {
            return null;
        }

        public virtual ICoreObject GetContextCoreObject()
        {
            return this.Parent.GetContextCoreObject();
        }

        /// <summary>
        /// The parent is applied before its factory supplies the builder implementation. The hook
        /// is registered before the initializer exists. The initializer is created even when
        /// validation fails, and the validation result is returned.
        /// </summary>
        protected IEsResult InitDomainObject(DomainObject obj, CreateHookContext hookContext)
        {
            obj.ApplyParent(m_Parent);
            DomainImplementation implementation = m_Parent.Factory.GetBuilderImplementation(obj.GetType());
            obj.ApplyData(implementation, this);
            if (hookContext != null)
            {
                hookContext.Add(m_ObjectParams, m_Parent, obj, m_AttributeMode == AttributeMode.InitNested);
            }
            m_Initializer = new DomainInitializer(obj, m_AttributeMode, obj.DomainType.Attributes.Count);
            return m_Initializer.ValidateParams(m_ObjectParams);
        }

        public abstract IEsResult CreateDomainObject(CreateHookContext hookContext);
    }
}
