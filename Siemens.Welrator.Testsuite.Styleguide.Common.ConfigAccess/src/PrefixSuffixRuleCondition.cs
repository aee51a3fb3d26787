namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents prefixsuffix rule condition.
    /// </summary>
    internal sealed class PrefixSuffixRuleCondition : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. The class is sealed and declares
        /// no constructor.
        /// </summary>
        private static PrefixSuffixRuleCondition m_PrefixSuffixRuleCondition;

        /// <summary>
        /// Gets the instance of the  PrefixSuffixRuleCondition .
        /// </summary>
        public static PrefixSuffixRuleCondition Instance
        {
            get
            {
                return m_PrefixSuffixRuleCondition ?? (m_PrefixSuffixRuleCondition = new PrefixSuffixRuleCondition());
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
                // A new list is built on every read. The entries match
                // AdditionalPropertyOperatorConfig, but that set has an empty default.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("IsEqual");
                configExtensionAttributes.Add("IsNotEqual");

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
            // DisplayName is read from EditorResource, while LocalizedName stays a fixed literal.
            get { return EditorResource.ViolationCondition; }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        /// <value>
        /// The name of the localized.
        /// </value>
        public string LocalizedName
        {
            // MetaRuleCondition and NameContainsRuleCondition use the same lookup name.
            get { return "ViolationCondition"; }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            // The default must match a ConfigItems entry. "IsNotEqual" is the second entry, so the
            // first item is not the one preselected.
            get { return "IsNotEqual"; }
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
