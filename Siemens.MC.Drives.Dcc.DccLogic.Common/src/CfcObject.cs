using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Base class for all wrapping cfc object
    /// </summary>
    public abstract class CfcObject : IDccObject, IDeletable
    {
        /// <summary>
        /// id of the custom attribute set with the target attributes
        /// </summary>
        protected static readonly int s_TargetAttributeSetId = 701;

        /// <summary>
        /// The wapped object
        /// </summary>
        protected readonly IDomainObject m_DomainObject;

        /// <summary>
        /// Use a target Set/GetAttribute variant, if target system should be suppressed (e.g. on a target import)
        /// </summary>
        protected readonly IDictionary<int, object> m_TargetSystemHookSuppression;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="domainObject">wrapped object</param>
        /// <param name="suppressTargetHooks">To avoid target synchronization hook invocation </param>
        protected CfcObject(IDomainObject domainObject, bool suppressTargetHooks = false)
        {
            Argument.VerifyNotNull(domainObject, nameof(domainObject));
            m_DomainObject = domainObject;
            // A non-null dictionary makes attribute writes suppress target system hooks, and null
            // lets them run. Derived classes pass this same dictionary when writing to linked
            // objects.
            m_TargetSystemHookSuppression = suppressTargetHooks
                ? new Dictionary<int, object>{{0, true}}
                : null;
        }

        /// <summary>
        /// Name of the wrapped object
        /// </summary>
        public string Name
        {
            get { return m_DomainObject.Name; }
        }

        /// <summary>
        /// IsDeleted propert.
        /// </summary>
        public bool IsDeleted
        {
            get { return m_DomainObject.IsDeleted; }
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <returns> Domain Object </returns>
        public object Delete()
        {
            return m_DomainObject.Delete();
        }

        /// <summary>
        /// DomainObject Get method, we need this for cross project references for example.
        /// Can not be accessed by outside users, so "internal".
        /// </summary>
        internal IDomainObject DomainObject
        {
            get { return m_DomainObject; }
        }


        /// <summary>
        /// Wraps the method that retrieves the wrapped object's attribute of respective ID.
        /// Prevents code duplication.
        /// </summary>
        /// <returns>value</returns>
        protected object GetAttribute(int attributeId)
        {
            return m_DomainObject.GetAttribute(attributeId);
        }

        /// <summary>
        /// Wraps the method that sets the wrapped object's attribute of respective ID.
        /// Prevents code duplication.
        /// </summary>
        /// <returns>ES IEsResult value.</returns>
        protected IEsResult SetAttribute(int attributeId, object value)
        {
            // All attribute writes of this object go through here so that the hook suppression
            // chosen at construction applies to each of them.
            return m_DomainObject.SetAttribute(attributeId, value, m_TargetSystemHookSuppression);
        }

        /// <summary>
        /// Wraps the method that retrieves the object's attribute of respective ID from the target attribute set.
        /// Prevents code duplication.
        /// </summary>
        /// <param name="attributeName">name of the attribute in "target attribute set"</param>
        /// <returns>The value</returns>
        protected object GetTargetAttribute(string attributeName)
        {
            var customAttributeSet = GetTargetAttributeSet();
            // A missing target attribute set reads as null instead of throwing, so boolean readers
            // such as IsPublished fall back to false.
            if (customAttributeSet == null)
            {
                return null;
            }

            return customAttributeSet.GetAttribute(attributeName);
        }

        /// <summary>
        /// Wraps the method that sets the object's attribute of respective ID to the target attribute set.
        /// Prevents code duplication.
        /// </summary>
        /// <param name="name">name of the attribute in "target attribute set"</param>
        /// <param name="value">The value</param>
        protected void SetTargetAttribute(string name, object value)
        {
            // The target attribute set must already exist before writing.
            GetTargetAttributeSet().SetAttribute(name, value);
        }

        /// <summary>
        /// Retrieves the target attribute set
        /// </summary>
        /// <returns>CustomAttributeSet interface</returns>
        private ICustomAttributeSet GetTargetAttributeSet()
        {
            // All target attributes live in the custom attribute set with id
            // s_TargetAttributeSetId.
            return m_DomainObject.GetCustomAttributeSet(s_TargetAttributeSetId);
        }
    }
}
