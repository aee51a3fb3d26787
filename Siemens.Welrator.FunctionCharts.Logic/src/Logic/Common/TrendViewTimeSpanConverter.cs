/*
 * Offers a time span as a property-grid choice among nine integer values from 1 to 600, and
 * converts such integers to and from strings and localized texts. The localized text is built by
 * splitting the integer by 60, while the plain string just appends " min" to the number. Reading
 * back pulls the digits out of a string as the cycle-time converter does, but unreadable input
 * throws instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class TrendViewTimeSpanConverter : Int32Converter
    {
        private List<int> m_TimeSpan;

        public TrendViewTimeSpanConverter()
        {
            m_TimeSpan = new List<int>(9);
            m_TimeSpan.Add(1);
            m_TimeSpan.Add(2);
            m_TimeSpan.Add(5);
            m_TimeSpan.Add(10);
            m_TimeSpan.Add(30);
            m_TimeSpan.Add(60);
            m_TimeSpan.Add(120);
            m_TimeSpan.Add(300);
            m_TimeSpan.Add(600);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(m_TimeSpan);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type t)
        {
            if (t == typeof(string) || t == typeof(int) || t == typeof(Automation.Basics.MultiLanguageString))
                return true;

            return base.CanConvertTo(context, t);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return null;

            if (destinationType == typeof(string))
            {
                // For example, 120 gives "120 min". Strings are returned as they are.
                if (value.GetType() == typeof(int))
                    return String.Format("{0} min", value.ToString());
                else if (value.GetType() == typeof(string))
                    return value;
            }
            if (destinationType == typeof(int))
            {
                return (int)value;
            }
            if (destinationType == typeof(Automation.Basics.MultiLanguageString))
            {
                if (value.GetType() == typeof(int))
                {
                    Automation.Basics.MultiLanguageString time;
                    // For example, 150 gives a quotient of 2 and a remainder of 30, so the text is
                    // built from the "hours" resource with 2, a space, and the "minutes" resource
                    // with 30. 120 gives only the "hours" part, and values below 60, such as 30,
                    // use only "minutes".
                    int minutes = (int)value / 60;
                    int seconds = (int)value % 60;
                    if (minutes > 0)
                    {
                        time = new MultiLanguageString("hours", typeof(TrendViewTimeSpanConverter), minutes);
                        if (seconds != 0)
                        {
                            time.Append(new MultiLanguageString(" "));
                            time.Append(new MultiLanguageString("minutes", typeof(TrendViewTimeSpanConverter), seconds));
                        }
                    }
                    else
                    {
                        time = new MultiLanguageString("minutes", typeof(TrendViewTimeSpanConverter), seconds);
                    }
                    return time;
                }
                else if (value.GetType() == typeof(string))
                {
                    // Any string input yields the same fixed text regardless of its content.
                    return new MultiLanguageString("string");
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(int) || sourceType == typeof(string) || sourceType == typeof(Automation.Basics.MultiLanguageString))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null reads as 0, which lies outside the standard list.
            if (value == null)
                return 0;

            if (value is int)
            {
                return value;
            }
            if (value is string)
            {
                int time = 1;
                char[] digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
                string sValue = (string)value;
                // The number is the span from the first to the last digit, e.g. "300 min" gives
                // 300. Input with letters between digits, or with no digits at all, falls through
                // to the exception.
                int pos1 = sValue.IndexOfAny(digits);
                int pos2 = sValue.LastIndexOfAny(digits);
                if (pos1 >= 0 && pos2 >= 0)
                {
                    int length = pos2 + 1 - pos1;
                    string sTime = sValue.Substring(pos1, length);
                    if (int.TryParse(sTime, out time))
                    {
                        return time;
                    }
                }

            }
            // Values that are neither int nor string, including a MultiLanguageString, also end
            // here, and the message carries the input's string form.
            throw new Automation.Basics.DataBinding.TypeConversionException(new MultiLanguageString(value.ToString()));
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            // Any int or string counts as valid, whatever its value; the standard list only limits
            // the offered choices.
            if (value is int || value is string)
                return true;
            return false;
        }
    }
}
