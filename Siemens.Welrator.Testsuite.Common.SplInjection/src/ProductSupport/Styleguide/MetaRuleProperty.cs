namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Styleguide
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
    using Siemens.Welrator.Testsuite.Common.SplInjection.Resources;
    using Siemens.Welrator.Testsuite.Styleguide.Common;

    /// <summary>
    /// Configuration that holds a property value.
    /// </summary>
    internal class MetaRuleProperty : IConfigObject
    {
        #region Fields
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static MetaRuleProperty m_PropertiesEnum;

        #endregion

        #region Properties
        /// <summary>
        /// Gets singleton instance of MetaRuleProperty.
        /// </summary>
        public static MetaRuleProperty Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards. The implicit
                // public constructor still allows other instances.
                return m_PropertiesEnum ??
                    (m_PropertiesEnum = new MetaRuleProperty());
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
                // The 20 entries are SplProperty enum names, so renaming a member changes the
                // stored string that saved rules refer to. The list is rebuilt on every call.
                return new List<string>
                {
                    SplProperty.Author.ToString(),
                    SplProperty.Comment.ToString(),
                    SplProperty.Family.ToString(),
                    SplProperty.Title.ToString(),
                    SplProperty.UserDefinedID.ToString(),
                    SplProperty.Version.ToString(),
                    SplProperty.AccessibleFromHMIOPCUA.ToString(),
                    SplProperty.AutomaticNumbering.ToString(),
                    SplProperty.DataBlockWriteProtected.ToString(),
                    SplProperty.DBAccessibleFromOPCUA.ToString(),
                    SplProperty.EnableTagReadback.ToString(),
                    SplProperty.HandleErrorsWithinBlock.ToString(),
                    SplProperty.IECCheck.ToString(),
                    SplProperty.ManualNumbering.ToString(),
                    SplProperty.MultipleInstanceCapability.ToString(),
                    SplProperty.OnlyStoreInLoadMemory.ToString(),
                    SplProperty.OptimizedBlockAccess.ToString(),
                    SplProperty.SetENOAutomatically.ToString(),
                    SplProperty.VisibleinHMIEngineering.ToString(),
                    SplProperty.WritableFromHMIOPCUA.ToString()
                };
            }
        }

        /// <summary>
        /// Gets the display name of the config variable.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // The display text comes from EditorResource, while LocalizedName stays a fixed
                // key.
                return EditorResource.Property;
            }
        }

        /// <summary>
        /// Gets the localized attribute of the config variable.
        /// </summary>
        public string LocalizedName
        {
            get
            {
                return "Property";
            }
        }

        /// <summary>
        /// Gets the config item which is selected by default.
        /// </summary>
        public string DefaultItem
        {
            get
            {
                // The default is Comment, the second entry rather than the first, so it must stay
                // in ConfigItems.
                return SplProperty.Comment.ToString();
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
