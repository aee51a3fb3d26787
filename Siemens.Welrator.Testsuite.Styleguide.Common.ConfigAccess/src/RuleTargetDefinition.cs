namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents rule target definition.
    /// </summary>
    internal class RuleTargetDefinition : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. No constructor is declared.
        /// </summary>
        private static RuleTargetDefinition m_RuleTargetDefinition;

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

        #endregion

        /// <summary>
        /// Gets the instance of the Styleguide "Config"-"RuleTargetDefinition" class.
        /// </summary>
        public static RuleTargetDefinition Instance
        {
            get
            {
                return m_RuleTargetDefinition ?? (m_RuleTargetDefinition = new RuleTargetDefinition());
            }
        }

        /// <summary>
        /// Gets the supported rule target types.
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
                configExtensionAttributes.Add("TargetName");

                return configExtensionAttributes;
            }
        }

        /// <summary>
        /// Gets the display name Target.
        /// </summary>
        /// <value>
        /// The configuration Display Name.
        /// </value>
        public string DisplayName
        {
            // DisplayName is the same resource text that MetaRuleTarget uses.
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
            get { return "RuleTargetDefinition"; }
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
            get { return "TargetName"; }
        }

        /// <summary>
        /// Gets the associated objects.
        /// </summary>
        /// <value>
        /// The associated objects.
        /// </value>
        public IDictionary<string, IConfigObject> AssociatedConfigObjects
        {
            get { throw new NotImplementedException(); }
        }
    }
}
