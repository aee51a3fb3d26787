using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// A converter which is providing the an enumeration of elements.
    /// </summary>
    internal sealed class ValueTypeConverter : TypeConverter
    {
        /// <summary>
        /// The context object.
        /// </summary>
        private IDomainObject m_Object;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueTypeConverter"/> class.
        /// </summary>
        /// <param name="obj">
        /// The context object.
        /// </param>
        public ValueTypeConverter(IDomainObject obj)
        {
            m_Object = obj;
        }

        /// <summary>
        /// Gets a value indicating whether the return value of <code>GetStandardValues</code> can be provided from a value from the propertygrid.
        /// </summary>
        /// <returns>
        /// <code>False</code> if there are no standard values, <code>true</code> otherwise.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // The full list is built just to test it for null, so every call queries the target
            // system again.
            return GetValues() != null;
        }

        /// <summary>
        /// Returns the standard values.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return GetValues();
        }

        /// <summary>
        /// Gets a value indicating whether the value passed can be converted.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <param name="sourceType">
        /// the source type (expecting a string type).
        /// </param>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // The base is asked first. string is then accepted as well, so typed text is always
            // taken.
            bool canConvert = base.CanConvertFrom(context, sourceType);
            if (!canConvert)
            {
                if (sourceType == typeof(string))
                {
                    canConvert = true;
                }
            }

            return canConvert;
        }

        /// <summary>
        /// Converts the value to the destination type.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <param name="culture">
        /// The cultur.
        /// </param>
        /// <param name="value">
        /// The value to convert.
        /// </param>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // value must not be null, because GetType is called on it first.
            if (base.CanConvertFrom(context, value.GetType()))
            {
                return base.ConvertFrom(context, culture, value);
            }
            else
            {
                // A value the base cannot convert is returned as a string, or as null if it is not
                // one.
                return value as string;
            }
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        private StandardValuesCollection GetValues()
        {
            // Standard values exist only when attribute 22 holds a string.
            string typeName = m_Object.GetAttribute(22) as string;
            if (typeName == null)
            {
                return null;
            }

            TargetSystem targetSystem = Tools.GetService<TargetSystem>(m_Object);
            IIecTypeInfo iecManager = Tools.GetService<IIecTypeInfo>(m_Object);

            // Both services are required. Without either, null is returned and no drop-down is
            // offered.
            if (targetSystem != null &&
                iecManager != null)
            {
                IDisplayItemCollection items = targetSystem.GetStandardDisplayValues(iecManager);
                if (items != null)
                {
                    string[] values = new string[items.Count];

                    int i = 0;

                    foreach (IDisplayItem item in items)
                    {
                        // A null item leaves a null entry, so the array keeps exactly items.Count
                        // elements.
                        values[i++] = item != null ? Tools.ConvertToString(item.GetPropertyValue(801)) : null;
                    }

                    return new StandardValuesCollection(values);
                }
            }

            return null;
        }
    }
}
