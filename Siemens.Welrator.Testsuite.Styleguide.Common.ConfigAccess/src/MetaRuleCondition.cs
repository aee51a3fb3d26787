namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents metarule condition.
    /// </summary>
    internal class MetaRuleCondition : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. No constructor is declared.
        /// </summary>
        private static MetaRuleCondition m_MetaRuleCondition;
        /// <summary>
        /// Gets the instance of the MetaRuleCondition.
        /// </summary>
        public static MetaRuleCondition Instance
        {
            get
            {
                return m_MetaRuleCondition ?? (m_MetaRuleCondition = new MetaRuleCondition());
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
                // Six conditions in three opposing pairs. Contains and NotContains also appear in
                // NameContainsRuleCondition, and IsSet and IsNotSet also appear in
                // CasingCondition.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("Contains");
                configExtensionAttributes.Add("Exist");
                configExtensionAttributes.Add("NotContains");
                configExtensionAttributes.Add("NotExist");
                configExtensionAttributes.Add("IsSet");
                configExtensionAttributes.Add("IsNotSet");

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
            // NameContainsRuleCondition and PrefixSuffixRuleCondition use the same lookup name, so
            // the name alone does not tell the three sets apart.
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
            // The default is the first entry, Contains.
            get { return "Contains"; }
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
