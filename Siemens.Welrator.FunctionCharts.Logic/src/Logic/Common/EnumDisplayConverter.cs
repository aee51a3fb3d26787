using System;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Localization;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.ES.Logging;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>Standard converter for display of enumerations.</summary>
    internal class EnumDisplayConverter : ExtendedEnumConverter
    {
        /// <summary>
        /// Resource type whose entries are named "&lt;EnumName&gt;_&lt;member&gt;", see
        /// GetStringFromResource.
        /// </summary>
        private readonly Type m_ResourceType;

        /// <summary>Creates a converter for enumeration.</summary>
        /// <param name="enumType">Enumeration type.</param>
        /// <param name="resourceType">The resource that contains the translations of the enum items.</param>
        public EnumDisplayConverter(Type enumType, Type resourceType) : base(enumType)
        {
            m_ResourceType = resourceType;
        }

        /// <summary>Converts from resource string of value to value constant.</summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Linear search in enum order, comparing ordinal and case-sensitive against the
                // current UI language. If two members share a translation, the first one wins.
                foreach (object item in GetStandardValues(context))
                {
                    if ((string)value == GetStringFromResource(item).ToString()) return item;
                }
            }
            // Strings matching no translation, such as a plain member name, go to the base enum
            // parsing.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>Resources are to be converted to string.</summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(MultiLanguageString) || base.CanConvertTo(context, destinationType);
        }

        /// <summary><see cref="GetStringFromResource"/> for resource retrieval.</summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return GetStringFromResource(value).ToString();
            }
            if (destinationType == typeof(MultiLanguageString))
            {
                return GetStringFromResource(value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private MultiLanguageString GetStringFromResource(object value)
        {
            // Key is the enum type name, an underscore and the value's text. For example, member
            // Left of an enum named AxisPosition gives "AxisPosition_Left", and an undefined value
            // 5 gives "AxisPosition_5".
            return new MultiLanguageString(EnumType.Name + "_" + value, m_ResourceType);
        }
    }
}
