namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Lists setting names used at rule level. Some per-kind names, such as MatchType and Property,
    /// are not in this list.
    /// </summary>
    internal class CommonRuleDefinition : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. No constructor is declared.
        /// </summary>
        private static CommonRuleDefinition m_CommonRuleAttributes;
        #region Singleton instance

        /// <summary>
        /// Gets the instance of the common attribute
        /// </summary>
        public static CommonRuleDefinition Instance
        {
            get
            {
                return m_CommonRuleAttributes ?? (m_CommonRuleAttributes = new CommonRuleDefinition());
            }
        }
        #endregion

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
                // A new list of eleven entries is built on every read. Code that relies on
                // position must follow this order.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("ObjectSelector");
                configExtensionAttributes.Add("Type");
                configExtensionAttributes.Add("Name");
                configExtensionAttributes.Add("Comment");
                configExtensionAttributes.Add("Category");
                configExtensionAttributes.Add("Target");
                configExtensionAttributes.Add("Enabled");
                configExtensionAttributes.Add("ViolationCondition");
                configExtensionAttributes.Add("Context");
                configExtensionAttributes.Add("Casing");
                configExtensionAttributes.Add("Value");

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
            get { return "CommonRuleDefinition"; }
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
            get { throw new NotImplementedException(); }
        }
    }
}
