namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Styleguide
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Siemens.Welrator.Testsuite.Common.Services;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
    using Siemens.Welrator.Testsuite.Common.SplInjection.Resources;
    using Siemens.Welrator.Testsuite.Styleguide.Common;

    /// <summary>
    /// Easy Config for Additional Property.
    /// </summary>
    internal class AdditionalPropertyAttributeConfig : IConfigObject
    {
        #region Fields
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static AdditionalPropertyAttributeConfig m_AdditionalPropertyAttributeConfig;

        /// <summary>
        /// Prevents a default instance of the <see cref=" AdditionalPropertyAttributeConfig"/> class from being created.
        /// </summary>
        private AdditionalPropertyAttributeConfig()
        {
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets singleton instance of AdditionalPropertyAttributeConfig.
        /// </summary>
        public static AdditionalPropertyAttributeConfig Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards. The private
                // constructor makes this the only way to obtain one.
                return m_AdditionalPropertyAttributeConfig ??
                    (m_AdditionalPropertyAttributeConfig = new AdditionalPropertyAttributeConfig());
            }
        }

        /// <summary>
        /// Gets the resource type.
        /// </summary>
        public Type ResourceType { get { return typeof(SplResources); } }

        /// <summary>
        /// Gets list of items.
        /// </summary>
        public List<string> ConfigItems
        {
            get
            {
                // A new list is built on every call, so a caller that modifies it does not affect
                // other readers.
                return new List<string> { "MemberType", "DataType", "BlockType" };
            }
        }

        /// <summary>
        /// Gets the localized attribute of the config variable.
        /// </summary>
        public string LocalizedName
        {
            get
            {
                // This is a fixed key and is not looked up in SplResources here.
                return "AdditionalProperty";
            }
        }

        /// <summary>
        /// Gets the config item which is selected by default.
        /// </summary>
        public string DefaultItem
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the display name of the config variable.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets variables with dependency.
        /// </summary>
        public IDictionary<string, IConfigObject> AssociatedConfigObjects
        {
            get
            {
                // This always throws NotSupportedException, so callers must not query dependencies
                // on this config.
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
