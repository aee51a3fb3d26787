/*
 * Supplies one shared configuration object that lists selector choices as SplObjectSelector names.
 * It is created on the first read of ObjectSelectorEnum and kept in a static field. Its 18 entries
 * are those of CommonObjectSelector without PLCTagTable, so a whole tag table cannot be chosen
 * here, while its tags and constants can. The display name, fixed key and default are the same as
 * in CommonObjectSelector, and every read of AssociatedConfigObjects throws.
 */
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Styleguide
{
    using System;
    using System.Collections.Generic;

    using Siemens.Welrator.Testsuite.Common.Services;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
    using Siemens.Welrator.Testsuite.Common.SplInjection.Resources;
    using Siemens.Welrator.Testsuite.Styleguide.Common;

    /// <summary>
    /// Configuration that holds the object selector values.
    /// </summary>
    internal class MetaRuleObjectSelector : IConfigObject
    {
        #region Fields
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static MetaRuleObjectSelector m_ObjectSelectorEnum;

        #endregion

        #region Properties
        /// <summary>
        /// Gets singleton instance of MetaRuleObjectSelector.
        /// </summary>
        public static MetaRuleObjectSelector ObjectSelectorEnum
        {
            get
            {
                // Creates the instance only while the field is null; later reads return the same
                // object.
                return m_ObjectSelectorEnum ??
                    (m_ObjectSelectorEnum = new MetaRuleObjectSelector());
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
                // Built anew on each read. PLCTagTable is left out, and BlDataProvider handles
                // that name in its own branch, which loads no tags. The last two entries here
                // match the tag table branches that do load children.
                return new List<string>
                {
                    SplObjectSelector.CodeBlock_FB_FC_OB.ToString(),
                    SplObjectSelector.CodeBlock_FB.ToString(),
                    SplObjectSelector.CodeBlock_FC.ToString(),
                    SplObjectSelector.CodeBlock_OB.ToString(),
                    SplObjectSelector.CodeBlock_Interface_Input_Output_InOut.ToString(),
                    SplObjectSelector.CodeBlock_Interface_Input.ToString(),
                    SplObjectSelector.CodeBlock_Interface_Output.ToString(),
                    SplObjectSelector.CodeBlock_Interface_InOut.ToString(),
                    SplObjectSelector.CodeBlock_Interface_Static.ToString(),
                    SplObjectSelector.CodeBlock_Interface_Temp.ToString(),
                    SplObjectSelector.CodeBlock_Interface_Constant.ToString(),
                    SplObjectSelector.GlobalDataBlock.ToString(),
                    SplObjectSelector.GlobalDataBlock_Static.ToString(),
                    SplObjectSelector.InstanceDataBlock.ToString(),
                    SplObjectSelector.PLCDataType.ToString(),
                    SplObjectSelector.PLCDataType_Member.ToString(),
                    SplObjectSelector.PLCTagTable_Tags.ToString(),
                    SplObjectSelector.PLCTagTable_Constants.ToString()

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
                return EditorResource.ObjectSelector;
            }
        }

        /// <summary>
        /// Gets the localized attribute of the config variable.
        /// </summary>
        public string LocalizedName
        {
            get
            {
                // Same fixed key as CommonObjectSelector, returned unchanged on every read.
                return "ObjectSelector";
            }
        }

        /// <summary>
        /// Gets the config item which is selected by default.
        /// </summary>
        public string DefaultItem
        {
            get
            {
                // This is the first entry of the list, so the default is always one of the offered
                // items.
                return SplObjectSelector.CodeBlock_FB_FC_OB.ToString();
            }
        }

        /// <summary>
        /// Gets variables with dependency.
        /// </summary>
        public IDictionary<string, IConfigObject> AssociatedConfigObjects
        {
            get
            {
                // Any read throws NotSupportedException, so callers must not query this property.
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
