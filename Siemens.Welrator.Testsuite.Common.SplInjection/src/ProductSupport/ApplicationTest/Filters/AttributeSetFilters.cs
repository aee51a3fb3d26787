/*
 * Groups ready-made auto-completion filter attributes under nested static classes, each property
 * calling an AutoCompletionFilter factory with an AttributeSets key on every get. The core name
 * attribute is string-typed, and the data block type attribute is typed by DatablockType.
 */
using Siemens.Welrator.Lang.Model.Blocks;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense;
using System;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    public static class AttributeSetFilters
    {
        public static class CoreAttributes
        {
            public static AutoCompletionFilter.AutoCompletionStringAttribute Name
            {
                get
                {
                    return AutoCompletionFilter.StringAttribute(AttributeSets.CoreAttributesName);
                }
            }
        }

        /// <summary>
        /// Internal, so the data block type attribute can be used only within this assembly.
        /// </summary>
        internal static class GeneralDataBlockSourceData
        {
            internal static AutoCompletionFilter.AutoCompletionAttribute<DatablockType> Type
            {
                get
                {
                    return AutoCompletionFilter.Attribute<DatablockType>(AttributeSets.DataBlockTypeAttribute);
                }
            }
        }
    }
}
