namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents attribute target configuration.
    /// </summary>
    internal class MetaRuleTarget : IConfigObject
    {
        #region IConfigObject

        /// <summary>
        /// Shared instance, created on the first read of Instance. No constructor is declared.
        /// </summary>
        private static MetaRuleTarget m_MetaRuleTarget;

        /// <summary>
        /// Gets the instance of the MetaRuleTarget.
        /// </summary>
        public static MetaRuleTarget Instance
        {
            get
            {
                return m_MetaRuleTarget ?? (m_MetaRuleTarget = new MetaRuleTarget());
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
                List<string> configExtensionAttributes = new List<string>();
                // This is the only option, so DefaultItem returns this same entry.
                configExtensionAttributes.Add("TargetProperty");

                return configExtensionAttributes;
            }
        }

        /// <summary>
        /// Gets the configuration Display Name.
        /// </summary>
        /// <value>
        /// The configuration Display Name.
        /// </value>
        public string DisplayName
        {
            // DisplayName is the same resource text that RuleTargetDefinition uses.
            get { return EditorResource.Target; }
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
            get { return "MetaRuleTarget"; }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            // This must stay equal to the single ConfigItems entry.
            get { return "TargetProperty"; }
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

        #endregion IConfigObject
    }
}
