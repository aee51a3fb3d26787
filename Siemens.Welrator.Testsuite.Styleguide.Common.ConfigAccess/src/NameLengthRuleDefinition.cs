namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents name length rule definition.
    /// </summary>
    internal class NameLengthRuleDefinition : IConfigObject
    {
        private IDictionary<string, IConfigObject> m_AssociatedConfigObjects;
        /// <summary>
        /// Shared instance, created on the first read of Instance. No constructor is declared.
        /// </summary>
        private static NameLengthRuleDefinition m_NameLengthRuleDefinition;
        /// <summary>
        /// Gets the instance of the Styleguide "Config"-"NameLengthRuleDefinition" class.
        /// </summary>
        public static NameLengthRuleDefinition Instance
        {
            get
            {
                return m_NameLengthRuleDefinition ?? (m_NameLengthRuleDefinition = new NameLengthRuleDefinition());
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
                // A new list is built on every read, in the order ViolationCondition, Value.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("ViolationCondition");
                configExtensionAttributes.Add("Value");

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
            get { return "NameLengthRuleDefinition"; }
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
                // Once the dictionary has been built, every read returns that same object.
                if (m_AssociatedConfigObjects != null)
                {
                    return m_AssociatedConfigObjects;
                }

                // The key is the name callers look up. The value is the shared length-condition
                // singleton.
                m_AssociatedConfigObjects = new Dictionary<string, IConfigObject>
                            {
                                { "NameLengthRuleCondition", NameLengthRuleCondition.Instance }
                            };

                return m_AssociatedConfigObjects;
            }
        }

        #endregion
    }
}
