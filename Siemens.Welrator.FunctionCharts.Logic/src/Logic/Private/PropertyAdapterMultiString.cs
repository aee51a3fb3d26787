/*
 * Wraps a constant MultiLanguageString as a string-typed property. A read yields the string's
 * ToString text. The attached converter returns the original MultiLanguageString object when asked
 * for that type, so consumers that need the multilingual form can still get it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterMultiString : PropertyAdapterConstant
    {
        private readonly TypeConverter m_TypeConverter;

        public PropertyAdapterMultiString(string name, IServiceProvider owner, MultiLanguageString mls)
            : base(name, owner, typeof(string), mls)
        {
            // Built once per adapter around the same mls that is given to the base as the constant
            // value.
            m_TypeConverter = new Converter(mls);
        }

        public override object PropertyValue
        {
            get
            {
                // Expects the base's constant to be the MultiLanguageString passed to the
                // constructor.
                MultiLanguageString mls = (MultiLanguageString)base.PropertyValue;
                return mls.ToString();
            }
        }

        public override TypeConverter TypeConverter
        {
            get
            {
                return m_TypeConverter;
            }
        }

        private sealed class Converter : TypeConverter
        {
            private readonly MultiLanguageString m_MLS;

            public Converter(MultiLanguageString mls)
            {
                m_MLS = mls;
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(MultiLanguageString))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// The value argument is ignored; the captured m_MLS is returned for that destination
            /// type, and any other destination falls back to default TypeConverter behaviour.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(MultiLanguageString))
                {
                    return m_MLS;
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
