namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents casing rule casing attribute.
    /// </summary>
    internal sealed class CasingType : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. The class is sealed and declares
        /// no constructor.
        /// </summary>
        private static CasingType m_CasingType;
        /// <summary>
        /// Gets the instance of the Casing type.
        /// </summary>
        public static CasingType Instance
        {
            get
            {
                return m_CasingType ?? (m_CasingType = new CasingType());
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
                // A new list is built on every read. The options are offered in the order
                // UpperCasing, CamelCasing, PascalCasing.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("UpperCasing");
                configExtensionAttributes.Add("CamelCasing");
                configExtensionAttributes.Add("PascalCasing");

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
            // DisplayName and LocalizedName both return the literal "CasingType" rather than a
            // resource text.
            get { return "CasingType"; }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        /// <value>
        /// The name of the localized.
        /// </value>
        public string LocalizedName
        {
            get { return "CasingType"; }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            // The default must match a ConfigItems entry. "CamelCasing" is the second entry, so
            // the first item is not the one preselected.
            get { return "CamelCasing"; }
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
