namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents rule type definition.
    /// </summary>
    internal class RuleTypeDefinition : IConfigObject
    {
        /// <summary>
        /// Shared instance. The private constructor makes Instance the only way to obtain one.
        /// </summary>
        private static RuleTypeDefinition m_RuleTypeDefinition;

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
        /// Prevents a default instance of the Styleguide "Config"-"RuleTypeDefinition" class from being created.
        /// </summary>
        private RuleTypeDefinition()
        {
        }

        /// <summary>
        /// Gets the instance of the Styleguide "Config"-"RuleTypeDefinition" class.
        /// </summary>
        public static RuleTypeDefinition Instance
        {
            get
            {
                return m_RuleTypeDefinition ?? (m_RuleTypeDefinition = new RuleTypeDefinition());
            }
        }

        /// <summary>
        /// Gets the supported rule types.
        /// </summary>
        /// <value>
        /// The config items.
        /// </value>
        public List<string> ConfigItems
        {
            get
            {
                // The five rule kinds, in the order offered. A new list is built on every read.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("MetaDataRule");
                configExtensionAttributes.Add("CasingRule");
                configExtensionAttributes.Add("NameContainsRule");
                configExtensionAttributes.Add("NameLengthRule");
                configExtensionAttributes.Add("PrefixSuffixRule");

                return configExtensionAttributes;
            }
        }

        /// <summary>
        /// Gets the display name Type.
        /// </summary>
        /// <value>
        /// The configuration Display Name.
        /// </value>
        public string DisplayName
        {
            // DisplayName is read from EditorResource, while LocalizedName stays a fixed literal.
            get { return EditorResource.Type; }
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
            get { return "RuleTypeDefinition"; }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            // The default comes from the EditorResource text, not from the literal
            // "NameContainsRule" in ConfigItems. It matches a ConfigItems entry only while that
            // resource text equals the literal.
            get { return EditorResource.NameContainsRule; }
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
