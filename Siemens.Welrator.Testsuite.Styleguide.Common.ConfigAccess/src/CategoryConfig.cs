namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Severity options for a rule, either Error or Warning.
    /// </summary>
    internal class CategoryConfig : IConfigObject
    {
        /// <summary>
        /// Shared instance. The private constructor makes Instance the only way to obtain one.
        /// </summary>
        private static CategoryConfig m_CategoryAttributes;
        #region Singleton instance

        /// <summary>
        /// Prevents a default instance of the <see cref="CategoryConfig" /> class from being created.
        /// </summary>
        private CategoryConfig()
        {
        }

        /// <summary>
        /// Gets the instance of the category attributes
        /// </summary>
        public static CategoryConfig Instance
        {
            get
            {
                return m_CategoryAttributes ?? (m_CategoryAttributes = new CategoryConfig());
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
                // A new list is built on every read. The default below must stay one of these
                // entries.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("Error");
                configExtensionAttributes.Add("Warning");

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
            // The lookup name "RuleCategoryDefinition" differs from the class name. Code that
            // looks this set up by name must use that literal.
            get { return "RuleCategoryDefinition"; }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            // The default is the first entry, Error.
            get { return "Error"; }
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
