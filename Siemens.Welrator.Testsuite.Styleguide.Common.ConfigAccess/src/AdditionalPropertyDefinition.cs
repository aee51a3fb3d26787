namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
    using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
    using Siemens.Welrator.Testsuite.Common.TargetProvider;

    /// <summary>
    /// Represents the Additional properties Attributes
    /// </summary>
    internal class AdditionalPropertyDefinition : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance and reused after that.
        /// </summary>
        private static AdditionalPropertyDefinition m_AdditionalPropertyDefinition;
        private IDictionary<string, IConfigObject> m_AssociatedConfigObjects;
        private IConfigInput m_SplConfigInput;

        /// <summary>
        ///  Initializes a new instance of the <see cref="AdditionalPropertyDefinition" /> class.
        /// </summary>
        private AdditionalPropertyDefinition()
        {
            // Both the styleguide data provider and its configuration input must be available. If
            // either is missing, the constructor throws and no instance is created.
            ITargetDataProvider dataProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(Siemens.Welrator.Testsuite.Common.Services.TargetProvider.ProductSupport.SPL);
            if (dataProvider == null)
            {
                throw new InvalidOperationException("Target configuration not available");
            }

            // This input is kept for CreateAssociatedConfigObject, which reads two option lists
            // from it.
            m_SplConfigInput = dataProvider.GetStyleguideProvider();   

            if (m_SplConfigInput == null)
            {
                throw new InvalidCastException("Styleguide configuration not available");
            }
        }

        /// <summary>
        /// Gets the instance of the Additionalproperties attribute
        /// </summary>
        public static AdditionalPropertyDefinition Instance
        {
            get
            {
                // If the constructor throws, the field stays null, so the next read of Instance
                // tries the lookup again.
                return m_AdditionalPropertyDefinition ?? (m_AdditionalPropertyDefinition = new AdditionalPropertyDefinition());
            }
        }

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
        /// Gets the config items.
        /// </summary>
        /// <value>
        /// The config items.
        /// </value>
        public List<string> ConfigItems
        {
            get
            {
                // A new list is built on every read, so a caller may change the returned list
                // without affecting later reads. The order is AdditionalProperty, Operator, Value.
                List<string> configExtensionAttributes = new List<string>(); 
                configExtensionAttributes.Add("AdditionalProperty");
                configExtensionAttributes.Add("Operator");
                configExtensionAttributes.Add("Value");

                return configExtensionAttributes;
            }
        }

        /// <summary>
        /// Gets the associated config objects.
        /// </summary>
        /// <value>
        /// The associated config objects.
        /// </value>
        public IDictionary<string, IConfigObject> AssociatedConfigObjects
        {
            // The dictionary is built on the first read and then reused, so the two GetEnum calls
            // run only once per instance.
            get { return m_AssociatedConfigObjects ?? (m_AssociatedConfigObjects = CreateAssociatedConfigObject()); }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        /// <value>
        /// The name of the localized.
        /// </value>
        public string LocalizedName
        {
            get { return string.Empty; }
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
        /// Gets the configuration Display Name.
        /// </summary>
        /// <value>
        /// The configuration Display Name.
        /// </value>
        public string DisplayName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Creates the associated configuration object.
        /// </summary>
        /// <returns>Returns the dictionary containing the list of associated values mapped to extension attribute </returns>
        private IDictionary<string, IConfigObject> CreateAssociatedConfigObject()
        {
            // Callers look entries up by these keys. The operator list is fixed in code. The value
            // and attribute lists come from the "AdditionalProperties" section of the styleguide
            // configuration input, which the constructor has already checked for null.
            return new Dictionary<string, IConfigObject>
                    {
                        { "AdditionalPropertyOperatorConfig", AdditionalPropertyOperatorConfig.Instance },
                        { "AdditionalPropertyValueConfig", m_SplConfigInput.GetEnum("AdditionalProperties", "AdditionalPropertyValueConfig") },
                        { "AdditionalPropertyAttributeConfig", m_SplConfigInput.GetEnum("AdditionalProperties", "AdditionalPropertyAttributeConfig") }
                    };
        }
    }
}
