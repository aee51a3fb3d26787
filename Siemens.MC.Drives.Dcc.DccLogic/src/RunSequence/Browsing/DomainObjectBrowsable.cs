using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.PropertyAdapter;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing
{
    /// <summary>
    /// Implementation of an browsable object that is connected to a domain object
    /// </summary>
    internal class DomainObjectBrowsable : IBrowsable, IPropertyContainer
    {
        #region private members

        /// <summary>
        /// Field represents the browsable domain object of the class
        /// </summary>
        protected readonly IDomainObject m_DomainObject;
        /// <summary>
        /// contains the environment that is needed to browse for domain objects in the structure and online
        /// </summary>
        protected readonly BrowsableGridEnvironment m_Environment;

        #endregion

        #region Local variables

        /// <summary>
        /// This event is used for raising the update event from the property adapter towards the author browsing infrastructure.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> ParameterUpdatedEventHandler;
        /// <summary>
        /// Adapters are cached per property name, so repeated lookups of a name return the same
        /// adapter instance.
        /// </summary>
        private readonly IDictionary<string, IPropertyAdapter> m_PropertyAdapters;

        #endregion

        #region public properties

        /// <summary>
        /// get property for environment that is need to get online parameters.
        /// </summary>
        internal BrowsableGridEnvironment Environment
        {
            get { return m_Environment; }
        }

        public IDomainObject DomainObject => m_DomainObject;

        #endregion

        #region constructor and destructor

        /// <summary>
        /// Creates a browsable (fassade) for a domain object
        /// </summary>
        /// <param name="environment">Contains the environment that is needed to browse for domain objects in the structure and online</param>
        /// <param name="domainObject">domain object represented  by this instance.</param>
        public DomainObjectBrowsable(BrowsableGridEnvironment environment, IDomainObject domainObject)
        {
            m_Environment = environment;
            m_DomainObject = domainObject;
            // Any change of the domain object is forwarded as a parameter update, so cells bound
            // to this browsable refresh.
            m_DomainObject.ObjectChangedEvent += (sender, args) => NotifyValueChanged();
            m_PropertyAdapters = new Dictionary<string, IPropertyAdapter>();
        }

        #endregion constructor and destructor

        /// <summary>
        /// Returns the type of the browsable that is represented by the current browsable
        /// </summary>
        /// <returns>Type of the browsable</returns>
        public IBrowsableTypeInfo GetBrowsableType()
        {
            // The domain object must implement IBrowsable; otherwise this cast throws
            // InvalidCastException.
            return ((IBrowsable)m_DomainObject).GetBrowsableType();
        }

        /// <summary>
        /// Returns all browsable relation objects of the specified relations name list
        /// </summary>
        /// <param name="relationNames">Relation name list, must not be null</param>
        /// <param name="filter">Optional filtering object</param>
        /// <param name="sorter">Optional sorting object</param>
        /// <param name="preloadAttributes">Optional preload attributes</param>
        /// <param name="collectionBehavior">BrowsableCollectionBehavior</param>
        /// <returns>Collection list of related object(s)</returns>
        public IBrowsableCollection GetRelatedObjects(
            string[] relationNames,
            IBrowsingFilter filter,
            IBrowsingSorter sorter,
            string[] preloadAttributes,
            BrowsableCollectionBehavior collectionBehavior)
        {
            // Always returns an empty collection, whatever relation names, filter, sorter or
            // preload attributes are passed.
            return new BrowsableCollection();
        }

        /// <summary>
        /// Indicates if the current instance is a browsing link (true) or a browsing object (false)
        /// </summary>
        public bool IsLink
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether the browsable object has been marked as deleted.
        /// </summary>
        public bool IsDeleted
        {
            get { return m_DomainObject.IsDeleted; }
        }


        /// <summary>
        /// Indicates IBrowsable implementation supports IBrowsableCollection.RelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter).
        /// </summary>
        /// <value>
        /// 	<c>true</c> if supports multi relation query; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsMultiRelationQuery
        {
            get { return false; }
        }

        /// <summary>
        /// indexer property to get the property adapter for the browsable with standard property adapter
        /// </summary>
        public IPropertyAdapter this[string name]
        {
            get
            {
                // name must not be null. The cache and the string comparisons below depend on it.
                ArgumentForSQ.VerifyNotNull(name, "name");

                if (m_PropertyAdapters.ContainsKey(name))
                {
                    return m_PropertyAdapters[name];
                }

                IPropertyAdapter result;
                // The sampling interval property gets its own adapter. Every other name gets the
                // general run sequence adapter.
                if (name.Equals("Target.SequenceView.SamplingInterval"))
                {
                    result = new SamplingTimePropertyAdapter(m_Environment.WorkingContext, this, name);
                }
                else
                {
                    result = new RunSequencePropertyAdapter(m_Environment.WorkingContext, this, name);
                }

                if (result != null)
                {
                    m_PropertyAdapters[name] = result;
                }

                return result;
            }
        }

        /// <summary>
        ///	Gets a collection with names of all PropertyAdapters supported by this object, including optional and removeable ones.
        /// Attention: Settings might exist for removed adapters and therefore return true for isKnown indexer.
        /// </summary>
        public IList<string> Properties { get; }

        public event EventHandler ObjectChanged;

        /// <summary>
        /// GetService fuction of IServiceProvider interface that returns the  required service object.
        /// in case of DomainObject or Container.
        /// </summary>
        /// <param name="serviceType">required service object.</param>
        /// <returns>service object as a base class</returns>
        public object GetService(Type serviceType)
        {
            // Only IDomainObject and IPropertyContainer are answered; any other service type gets
            // null.
            if (serviceType == typeof(IDomainObject))
            {
                return m_DomainObject;
            }

            if (serviceType == typeof(IPropertyContainer))
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// Overrides base Type's Equals function.
        /// </summary>
        /// <param name="obj">other object to compare this to</param>
        /// <returns>returns 'true' if this object is equal to the passed one; otherwise returns 'false'</returns>
        public override bool Equals(object obj)
        {
            // Equality follows the wrapped domain object, so two browsables over the same domain
            // object are equal. Anything that is not a DomainObjectBrowsable is unequal.
            var otherBrowsable = obj as DomainObjectBrowsable;
            if (otherBrowsable != null)
            {
                var otherDomainObject = otherBrowsable.GetService<IDomainObject>();
                if (otherDomainObject != null)
                {
                    return m_DomainObject.Equals(otherDomainObject);
                }
            }

            return false;
        }

        /// <summary>
        /// Overrides base Type's GetHashCode function.
        /// </summary>
        /// <returns>the hash code of the represented domain object</returns>
        public override int GetHashCode()
        {
            // Uses the domain object's hash so that it stays consistent with Equals.
            return m_DomainObject.GetHashCode();
        }

        public void NotifyValueChanged()
        {
            // The event args carry no details, so listeners have to re-read the values themselves.
            ParameterUpdatedEventHandler?.Invoke(this, new PropertyAdapterUpdateEventArgs());
        }
    }
}
