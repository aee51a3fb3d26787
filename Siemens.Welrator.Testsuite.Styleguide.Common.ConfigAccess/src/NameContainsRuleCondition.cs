namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents namecontains rule condition.
    /// </summary>
    internal sealed class NameContainsRuleCondition : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. The class is sealed and declares
        /// no constructor.
        /// </summary>
        private static NameContainsRuleCondition m_NameContainsRuleCondition;
        /// <summary>
        /// Gets the instance of the NameContainsRuleCondition.
        /// </summary>
        public static NameContainsRuleCondition Instance
        {
            get
            {
                return m_NameContainsRuleCondition ?? (m_NameContainsRuleCondition = new NameContainsRuleCondition());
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
                // A new list is built on every read. These two entries are also part of
                // MetaRuleCondition.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("Contains");
                configExtensionAttributes.Add("NotContains");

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
            // MetaRuleCondition and PrefixSuffixRuleCondition use the same lookup name.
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
            // The default must match a ConfigItems entry. "NotContains" is the second entry, so
            // the first item is not the one preselected.
            get { return "NotContains"; }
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
