/*
 * Presents a cycle time in whole seconds as a property-grid choice among 0, 1, 2, 5, 10, 30 and
 * 60, shown with a " sec" suffix except for zero. ConvertTo produces a plain string, an int or a
 * localized text. ConvertFrom reads an int back from any string by taking the span from its first
 * to its last digit. IsValid accepts any int or string, so values outside the list are not
 * rejected here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class TrendViewCycleTimeConverter : Int32Converter
    {
        private List<int> m_TimeSpan;

        public TrendViewCycleTimeConverter()
        {
            m_TimeSpan = new List<int>(10);   
            m_TimeSpan.Add(0); 
            m_TimeSpan.Add(1);
            m_TimeSpan.Add(2);
            m_TimeSpan.Add(5);
            m_TimeSpan.Add(10);
            m_TimeSpan.Add(30);
            m_TimeSpan.Add(60);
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
                // Zero is returned as a bare "0", and other integers get the suffix, e.g. 30
                // becomes "30 sec". Strings pass through unchanged, and any other type falls
                // through to the base converter.
                if (value.GetType() == typeof(int))
                {
                    if ((int)value == 0)
                    {
                        return "0";
                    }
                    return String.Format("{0} sec", value.ToString());
                }
                else if (value.GetType() == typeof(string))
                    return value;
            }
            if (destinationType == typeof(int))
            {
                // The cast expects the value to be a boxed int.
                return (int)value;
            }
            if (destinationType == typeof(Automation.Basics.MultiLanguageString))
            {
                // Non-zero integers use the resource text with the key as written, with the number
                // as its parameter. A string is wrapped as given.
                if (value.GetType() == typeof(int))
                {
                    if ((int)value == 0)
                        return new MultiLanguageString("0");

                    return new MultiLanguageString("secounds", typeof(TrendViewCycleTimeConverter), value);
                }
                else if (value.GetType() == typeof(string))
                {
                    return new MultiLanguageString((string)value);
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
            if (value == null)
                return null;

            if (value is int)
            {
                return value;
            }
            if (value is string)
            {
                // Only the digits from the first to the last digit found are used, so "10 sec"
                // yields 10 and "-5" yields 5 because the minus sign is dropped. "1 min 30" fails
                // to parse because the span includes the letters.
                int time = 1;
                char[] digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
                string sValue = (string)value;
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

            // Strings without a parsable number, and values of any type other than int or string,
            // give null rather than an exception.
            return null;
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {            
            if( value is int || value is string)
                return true;
            return false;
        }
    }
}
