using System;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense
{
    /// <summary>
    /// Provides a set of default attributeSet names.
    /// </summary>
    public static class AttributeSets
    {
        /// <summary>
        /// Retrieve the name of a type and combined it with the attribute separator.
        /// </summary>
        ///
        /// <param name="type">The type.</param>
        /// <param name="attribute">The attribute.</param>
        ///
        /// <returns>The attribute identifier as a string.</returns>
        private static string GetAttributeId(Type type, string attribute)
        {
            // Joins the type's full name and the attribute with a dot; for type A.B.IX and "Name"
            // this gives "A.B.IX.Name". The fields below are built once, on first use of the
            // class.
            return type.FullName + "." + attribute;
        }

        /// <summary>
        /// Name of the core attribute.
        /// </summary>
        public static readonly string CoreAttributesName =
            GetAttributeId(typeof(Siemens.Automation.ObjectFrame.ICoreAttributes), "Name");

        /// <summary>
        /// The data block type attribute.
        /// </summary>
        public static readonly string DataBlockTypeAttribute =
            GetAttributeId(typeof(Siemens.Welrator.Lang.Model.Blocks.IGeneralDataBlockSourceData), "Type");
    }
}
