namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Describes the casing rule through its two settings and the shared option sets behind them.
    /// </summary>
    internal class CasingRuleDefinition : IConfigObject
    {
        private IDictionary<string, IConfigObject> m_AssociatedConfigObjects;
        /// <summary>
        /// No constructor is declared, so instances can also be created with new, apart from
        /// Instance.
        /// </summary>
        private static CasingRuleDefinition m_CasingRuleAttributes;
        #region Singleton instance

        /// <summary>
        /// Gets the instance of the Casing rule attributes
        /// </summary>
        public static CasingRuleDefinition Instance
        {
            get
            {
                return m_CasingRuleAttributes ?? (m_CasingRuleAttributes = new CasingRuleDefinition());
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
                // A new list is built on every read, in the order ViolationCondition, Casing.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("ViolationCondition");
                configExtensionAttributes.Add("Casing");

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
            get
            {
                // The dictionary is built once and then reused. Both entries are shared
                // singletons, so every caller gets the same option objects.
                return m_AssociatedConfigObjects ?? (m_AssociatedConfigObjects = new Dictionary<string, IConfigObject>
                                                           {
                                                               { "CasingCondition", CasingCondition.Instance },
                                                               { "CasingType", CasingType.Instance }
                                                           });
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
            // The lookup name is the class name as a literal, not a resource text.
            get { return "CasingRuleDefinition"; }
        }

        public string DefaultItem
        {
            get { throw new NotImplementedException(); }
        }
    }
}
