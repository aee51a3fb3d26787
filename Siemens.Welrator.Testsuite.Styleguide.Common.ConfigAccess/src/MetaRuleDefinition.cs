namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
    using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
    using Siemens.Welrator.Testsuite.Common.TargetProvider;

    /// <summary>
    /// Represents meta rule definition.
    /// </summary>
    internal class MetaRuleDefinition : IConfigObject
    {
        private IDictionary<string, IConfigObject> m_AssociatedConfigObjects;
        /// <summary>
        /// Shared instance, created on the first read of Instance.
        /// </summary>
        private static MetaRuleDefinition m_MetaRuleDefinition;
        private IConfigInput m_SplConfigInput;

        /// <summary>
        /// Gets the instance of the Styleguide "Config"-"MetaRuleDefinition" class.
        /// </summary>
        public static MetaRuleDefinition Instance
        {
            get
            {
                // If the constructor throws, the field stays null, so the next read of Instance
                // tries the lookup again.
                return m_MetaRuleDefinition ?? (m_MetaRuleDefinition = new MetaRuleDefinition());
            }
        }

        #region IConfigObject Members

        /// <summary>
        /// Gets the type of the resource.
        /// </summary>
        /// <value>
        /// The type of the resource.
        /// </value>
        public Type ResourceType
        {
            get { return typeof(EditorResource); }
        }

        /// <summary>
        /// Prevents a default instance of the Styleguide "Config"-"MetaRuleDefinition" class from being created.
        /// </summary>
        private MetaRuleDefinition()
        {
            // Both the styleguide data provider and its configuration input must be available. If
            // either is missing, the constructor throws and no instance is created.
            ITargetDataProvider dataProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(Siemens.Welrator.Testsuite.Common.Services.TargetProvider.ProductSupport.SPL);
            if (dataProvider == null)
            {
                throw new InvalidOperationException("Target configuration not available");
            }

            // This input is kept for AssociatedConfigObjects, which reads two option lists from
            // it.
            m_SplConfigInput = dataProvider.GetStyleguideProvider();

            if (m_SplConfigInput == null)
            {
                throw new InvalidCastException("Styleguide configuration not available");
            }
        }

        /// <summary>
        /// Gets the config items.
        /// </summary>
        /// <value>
        /// The config items.
        /// </value>
        public List<string> ConfigItems
        {
            get
            {
                // A new list is built on every read, in the order Property, ViolationCondition,
                // ObjectSelector, Target.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("Property");
                configExtensionAttributes.Add("ViolationCondition");
                configExtensionAttributes.Add("ObjectSelector");
                configExtensionAttributes.Add("Target");
                return configExtensionAttributes;
            }
        }

        /// <summary>
        /// Gets the configuration display name.
        /// </summary>
        /// <value>
        /// The configuration display name.
        /// </value>
        public string DisplayName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        /// <value>
        /// The name of the localized.
        /// </value>
        public string LocalizedName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the associated config objects.
        /// </summary>
        /// <value>
        /// The associated config objects.
        /// </value>
        public IDictionary<string, IConfigObject> AssociatedConfigObjects
        {
            get
            {
                // The dictionary is built on the first read and then reused, so the two GetEnum
                // calls run only once per instance. The condition set is fixed in code. The object
                // selector and property lists come from the "MetaDataRule" section of the
                // configuration input.
                if (m_AssociatedConfigObjects == null)
                {
                    m_AssociatedConfigObjects = new Dictionary<string, IConfigObject>
                        {
                            { "MetaRuleCondition", MetaRuleCondition.Instance },
                            { "MetaRuleObjectSelector", m_SplConfigInput.GetEnum("MetaDataRule", "MetaRuleObjectSelector") },
                            { "MetaRuleProperty", m_SplConfigInput.GetEnum("MetaDataRule", "MetaRuleProperty") }
                        };
                }

                return m_AssociatedConfigObjects;
            }
        }

        #endregion
    }
}
