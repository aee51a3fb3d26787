/*
 * Translates the MarginMode enumeration between three forms: the enum value, a digit code "0", "1"
 * or "2", and one of three localized display texts loaded by resource key. The three text objects
 * are created once in the constructor and shared by GetStandardValues, ConvertTo, ConvertFrom and
 * IsValid, so a text handed out as a standard value can later be matched back to its mode. Each
 * direction checks the enum and digit forms first, then compares against the texts' string form;
 * anything left over goes to the base enum converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class MarginModeTypeConverter : ExtendedEnumConverter
    {
        /// <summary>
        /// Holds the same three text objects as the fields below, in the order withMargins,
        /// floatingMargins, withoutMargins. These objects, not the enum values, are what the grid
        /// offers as choices.
        /// </summary>
        private List<Automation.Basics.MultiLanguageString> m_MarginModes;
        private Automation.Basics.MultiLanguageString multiWithMargins, multiFloatingMargins, multiWithoutMargins;

        public MarginModeTypeConverter() : base(typeof(MarginMode))
        {
            m_MarginModes = new List<Automation.Basics.MultiLanguageString>();
            multiWithMargins = new Automation.Basics.MultiLanguageString("ControlTextFixMargins", typeof(PropertyResource));
            multiFloatingMargins = new Automation.Basics.MultiLanguageString("ControlTextDynamicMargins", typeof(PropertyResource));
            multiWithoutMargins = new Automation.Basics.MultiLanguageString("ControlTextNoMargins", typeof(PropertyResource));

            // Add all available margin modes into the internal list of margin modes
            m_MarginModes.Add(multiWithMargins);
            m_MarginModes.Add(multiFloatingMargins);
            m_MarginModes.Add(multiWithoutMargins);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(m_MarginModes);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(Automation.Basics.MultiLanguageString))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return null;

            // For strings the result is the digit code, e.g. MarginMode.floatingMargins gives "1".
            // A value whose string form equals one of the display texts is also turned into its
            // digit, and any other value comes back as its own ToString() unchanged.
            if (destinationType == typeof(string))
            {
                string res = value.ToString();
                if (value.GetType() == typeof(MarginMode))
                {
                    MarginMode mode = (MarginMode)value;
                    switch (mode)
                    {
                        case MarginMode.withMargins:
                            res = "0";
                            break;
                        case MarginMode.floatingMargins:
                            res = "1";
                            break;
                        case MarginMode.withoutMargins:
                            res = "2";
                            break;
                    }

                }
                else
                {
                    if (res == multiWithMargins.ToString())
                    {
                        res = "0";
                    }
                    else if (res == multiFloatingMargins.ToString())
                    {
                        res = "1";
                    }
                    else if (res == multiWithoutMargins.ToString())
                    {
                        res = "2";
                    }
                }
                return res;
            }

            // Enum values and digit codes map to the shared text instances rather than to new
            // copies, so IsValid finds the result in its list. Any other input is wrapped in a new
            // text built from its string form.
            if (destinationType == typeof(Automation.Basics.MultiLanguageString))
            {
                if (value.GetType() == typeof(MarginMode))
                {
                    switch ((MarginMode)value)
                    {
                        case MarginMode.withMargins:
                            return multiWithMargins;
                        case MarginMode.floatingMargins:
                            return multiFloatingMargins;
                        case MarginMode.withoutMargins:
                            return multiWithoutMargins;
                    }
                }
                if (value.ToString() == "0")
                {
                    return multiWithMargins;
                }
                else if (value.ToString() == "1")
                {
                    return multiFloatingMargins;
                }
                else if (value.ToString() == "2")
                {
                    return multiWithoutMargins;
                }
                return new Automation.Basics.MultiLanguageString(value.ToString());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string valueStr;
            // A null input is read as "0", so it yields MarginMode.withMargins instead of failing.
            if (value == null)
            {
                valueStr = "0";
            }
            else
            {
                valueStr = value.ToString();
            }

            if (valueStr == "0")
            {
                return MarginMode.withMargins;
            }
            else if (valueStr == "1")
            {
                return MarginMode.floatingMargins;
            }
            else if (valueStr == "2")
            {
                return MarginMode.withoutMargins;
            }

            // Only exact, case-sensitive string matches count here; e.g. the string form of
            // multiFloatingMargins returns floatingMargins.
            if (valueStr == multiWithMargins.ToString())
            {
                return MarginMode.withMargins;
            }
            else if (valueStr == multiFloatingMargins.ToString())
            {
                return MarginMode.floatingMargins;
            }
            else if (valueStr == multiWithoutMargins.ToString())
            {
                return MarginMode.withoutMargins;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            // Text values are valid only when found among the three display texts. Other values,
            // such as the enum itself, are judged by the base enum converter.
            if (value is Automation.Basics.MultiLanguageString)
            {
                if (m_MarginModes.Contains((Automation.Basics.MultiLanguageString)value))
                    return true;
                else
                    return false;
            }
            return base.IsValid(context, value);
        }
    }
}
