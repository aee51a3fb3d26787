namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents the Additional properties Operator Attributes
    /// </summary>
    internal class AdditionalPropertyOperatorConfig : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. The private constructor does no
        /// work, so creating it cannot fail.
        /// </summary>
        private static AdditionalPropertyOperatorConfig m_AdditionalPropertyOperatorConfig;

        /// <summary>
        /// Prevents a default instance of the <see cref="AdditionalPropertyOperatorConfig"/> class from being created.
        /// </summary>
        private AdditionalPropertyOperatorConfig()
        {
        }

        /// <summary>
        /// Gets the instance of the operator configuration
        /// </summary>
        public static AdditionalPropertyOperatorConfig Instance
        {
            get
            {
                return m_AdditionalPropertyOperatorConfig ?? (m_AdditionalPropertyOperatorConfig = new AdditionalPropertyOperatorConfig());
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
                // A new list is built on every read. These are the same two entries that
                // PrefixSuffixRuleCondition offers.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("IsEqual");
                configExtensionAttributes.Add("IsNotEqual");

                return configExtensionAttributes;
            }
        }

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        /// <value>
        /// The localized name.
        /// </value>
        public string LocalizedName
        {
            // This is the same text as the "Operator" setting listed by
            // AdditionalPropertyDefinition.ConfigItems.
            get { return "Operator"; }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            // Unlike most option sets here, the default is an empty string rather than one of the
            // ConfigItems entries.
            get { return string.Empty; }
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
        /// Gets the associated config objects.
        /// </summary>
        /// <value>
        /// The associated config objects.
        /// </value>
        public IDictionary<string, IConfigObject> AssociatedConfigObjects
        {
            get { throw new NotImplementedException(); }
        }
    }
}
