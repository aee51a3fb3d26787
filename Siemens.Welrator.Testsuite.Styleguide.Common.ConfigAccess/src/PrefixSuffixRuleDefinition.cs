namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents Prefix suffix rule definition.
    /// </summary>
    internal class PrefixSuffixRuleDefinition : IConfigObject
    {
        private IDictionary<string, IConfigObject> m_AssociatedConfigObjects;
        /// <summary>
        /// Shared instance, created on the first read of Instance. No constructor is declared.
        /// </summary>
        private static PrefixSuffixRuleDefinition m_PrefixSuffixRuleDefinition;
        /// <summary>
        /// Gets the instance of the Styleguide "Config"-"PrefixSuffixRuleDefinition" class.
        /// </summary>
        public static PrefixSuffixRuleDefinition Instance
        {
            get
            {
                return m_PrefixSuffixRuleDefinition ?? (m_PrefixSuffixRuleDefinition = new PrefixSuffixRuleDefinition());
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
        /// Gets the config items.
        /// </summary>
        /// <value>
        /// The config items.
        /// </value>
        public List<string> ConfigItems
        {
            get
            {
                // A new list of four entries is built on every read, in the order
                // ViolationCondition, Context, Value, MatchType.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("ViolationCondition");
                configExtensionAttributes.Add("Context");
                configExtensionAttributes.Add("Value");
                configExtensionAttributes.Add("MatchType");
                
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
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        /// <value>
        /// The name of the localized.
        /// </value>
        public string LocalizedName
        {
            // The lookup name is the class name as a literal.
            get { return "PrefixSuffixRuleDefinition"; }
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
                // The dictionary is built once and then reused. Both entries are shared
                // singletons, so every caller gets the same condition and context objects.
                return m_AssociatedConfigObjects ?? (m_AssociatedConfigObjects = new Dictionary<string, IConfigObject>
                                                           {
                                                               { "PrefixSuffixRuleCondition", PrefixSuffixRuleCondition.Instance },
                                                               { "PrefixSuffixRuleContext", PrefixSuffixRuleContext.Instance }
                                                           });
            }
        }

        #endregion
    }
}
