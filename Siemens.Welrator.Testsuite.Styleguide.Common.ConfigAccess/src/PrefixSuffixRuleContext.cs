namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents prefixsuffix rule context.
    /// </summary>
    internal sealed class PrefixSuffixRuleContext : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. The class is sealed and declares
        /// no constructor.
        /// </summary>
        private static PrefixSuffixRuleContext m_PrefixSuffixRuleContext;
        /// <summary>
        /// Gets the instance of the PrefixSuffixRuleContext.
        /// </summary>
        public static PrefixSuffixRuleContext Instance
        {
            get
            {
                return m_PrefixSuffixRuleContext ?? (m_PrefixSuffixRuleContext = new PrefixSuffixRuleContext());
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
                configExtensionAttributes.Add("StartsWith");
                configExtensionAttributes.Add("EndsWith");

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
            get { return EditorResource.Context; }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        /// <value>
        /// The name of the localized.
        /// </value>
        public string LocalizedName
        {
            // This is the same text as the "Context" setting listed by PrefixSuffixRuleDefinition
            // and CommonRuleDefinition.
            get { return "Context"; }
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
            get { return "StartsWith"; }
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
