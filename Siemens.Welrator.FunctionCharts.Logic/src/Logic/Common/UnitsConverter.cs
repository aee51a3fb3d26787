using System.Linq;
using System.ComponentModel;
using System.Globalization;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// A converter which is providing the an enumeration of elements
    /// </summary>
    public class UnitsConverter : TypeConverter
    {
        // A list of default units
        private static readonly string[] s_DefaultUnits = new string[]
        {
            "°C",
            "bar",
            "kg/m³",
            "kg/L",
            "kg/s",
            "kg/min",
            "kg/h",
            "kg/d",
            "L/min",
            "mbar",
            "min",
            "m/s",
            "m/h",
            "m³",
            "m³/s",
            "m³/min",
            "m³/h",
            "m³/d",
            "ppm",
            "t/min"
        };

        /// <summary>
        /// The context object.
        /// </summary>
        private readonly IDomainObject m_ContextObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitsConverter"/> class.
        /// </summary>
        /// <param name="contextObject">
        /// The context object.
        /// </param>
        public UnitsConverter(IDomainObject contextObject)
        {
            // The context object is only used to find the target system, each time the list is
            // requested.
            m_ContextObject = contextObject;
        }

        /// <summary>
        /// Gets a value indicating whether the return value of <code>GetStandardValues</code> can be provided from a value from the property grid.
        /// </summary>
        /// <returns>
        /// Always returns <code>true</code>.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // The values are offered but not exclusive, because the inherited
            // GetStandardValuesExclusive returns false. Any typed unit is therefore kept.
            return true;
        }

        /// <summary>
        /// Returns the standard values.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The service is looked up on every call, so the list follows the current target
            // system.
            var ts = Tools.GetService<TargetSystem>(m_ContextObject);
            var units = ts?.GetStandardUnits(m_ContextObject);
            // A null unit list falls back to the built-in units, while an empty list is shown as
            // empty.
            return units != null ? new StandardValuesCollection(units.ToArray()) : new StandardValuesCollection(s_DefaultUnits);
        }

        /// <summary>
        /// Gets a value indicating whether the value passed can be converted.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <param name="destinationType">
        /// Destination type.
        /// </param>
        /// <returns>
        /// True if this converter can convert to the specified destination type.
        /// False otherwise.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            // Only string is reported, so conversions to other types are refused.
            if (destinationType == typeof(string))
            {
                return true;
            }

            return false;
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
        /// <param name="destinationType">
        /// The destination type.
        /// </param>
        /// <returns>
        /// The converted value.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            // A null value gives null, and any other value gives its ToString text.
            if (destinationType == typeof(string))
            {
                if (value == null)
                {
                    return null;
                }
                else
                {
                    return value.ToString();
                }
            }
            else
            {
                // A non-string destination yields null instead of an exception.
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the value is valid.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <param name="value">
        /// The value to check.
        /// </param>
        /// <returns>
        /// True if the value can be converted and is of type <code>string</code>, false otherwise.
        /// </returns>
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            // Any string is valid, including units not in either list. Null and non-strings are
            // invalid.
            if (value is string)
                return true;

            return false;
        }
    }
}
