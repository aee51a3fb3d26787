namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents the match type attributes
    /// </summary>
    internal class MatchTypeConfig : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. No constructor is declared.
        /// </summary>
        private static MatchTypeConfig m_MatchTypeConfig;

        /// <summary>
        /// Gets the instance of the matchtype
        /// </summary>
        public static MatchTypeConfig Instance
        {
            get
            {
                return m_MatchTypeConfig ?? (m_MatchTypeConfig = new MatchTypeConfig());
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
                // A new list is built on every read. The default below is the first entry.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("CaseInsensitive");
                configExtensionAttributes.Add("CaseSensitive");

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
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        /// <value>
        /// The localized name.
        /// </value>
        public string LocalizedName
        {
            // This is the same text as the "MatchType" setting listed by
            // NameContainsRuleDefinition and PrefixSuffixRuleDefinition.
            get { return "MatchType"; }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            // The default must stay one of the ConfigItems entries.
            get { return "CaseInsensitive"; }
        }

        /// <summary>
        /// Gets the configuration Display Name.
        /// </summary>
        /// <value>
        /// The configuration Display Name.
        /// </value>
        public string DisplayName
        {
            // DisplayName is read from EditorResource, while LocalizedName stays a fixed literal.
            get { return EditorResource.MatchType; }
        }
    }
}
