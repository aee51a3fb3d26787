/*
 * Converts StringAlignment values to and from localized near, center and far labels, either as
 * MultiLanguageString objects or as their text. The constructor caches the three labels and lists
 * them as standard values. ConvertFrom and IsValid compare the text produced by ToString, so a
 * plain string matches as well as a label object. Types not handled fall through to the
 * ExtendedEnumConverter base built for StringAlignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Drawing.Design;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class FontAlignmentConverter : ExtendedEnumConverter
	{
		/// <summary>
		/// Standard values in the order near, center, far; filled in the constructor only.
		/// </summary>
		private List<MultiLanguageString> m_Alignments;
        MultiLanguageString multiNear;
        MultiLanguageString multiCenter;
        MultiLanguageString multiFar;

        public FontAlignmentConverter() : base(typeof(StringAlignment))
		{
			m_Alignments = new List<MultiLanguageString>();
            multiNear = new MultiLanguageString("RadioButtonNear", typeof(FontAlignmentConverter));
            multiCenter = new MultiLanguageString("RadioButtonCenter", typeof(FontAlignmentConverter));
            multiFar = new MultiLanguageString("RadioButtonFar", typeof(FontAlignmentConverter));
            
            m_Alignments.Add(multiNear);
            m_Alignments.Add(multiCenter);
            m_Alignments.Add(multiFar);
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new TypeConverter.StandardValuesCollection(m_Alignments);
		}

		#region Member of TypeConverter
		/// <summary>
		/// StringAlignment and MultiLanguageString destinations are accepted here; string and any
		/// other target depend on the base.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(StringAlignment) || destinationType == typeof(MultiLanguageString))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return null;

            // For a MultiLanguageString destination, each known alignment returns its cached
            // label. An unlisted enum value becomes a label made from "unknown", and a value of
            // any other type becomes a label made from its ToString text.
            if (destinationType == typeof(MultiLanguageString))
            {
                MultiLanguageString result;

                if (value is StringAlignment)
                {
                    switch ((StringAlignment)value)
                    {
                        case StringAlignment.Near:
                            result = multiNear;
                            break;
                        case StringAlignment.Far:
                            result = multiFar;
                            break;
                        case StringAlignment.Center:
                            result = multiCenter;
                            break;
                        default:
                            result = (MultiLanguageString)"unknown";
                            break;
                    }

                }
                else 
                {
                    result = (MultiLanguageString)value.ToString();  
                }
                return result;
            }

			// Same mapping as above, but returning label text; unlisted alignments give the
			// literal "unknown" and other values give their own ToString.
			if (destinationType == typeof(string) )
			{
                string result;

                if (value is StringAlignment)
                {
                    switch ((StringAlignment)value)
                    {
                        case StringAlignment.Near:
  	                        result = multiNear.ToString();
                            break;
                        case StringAlignment.Far:
                            result = multiFar.ToString();
                            break;
                        case StringAlignment.Center:
                            result = multiCenter.ToString();
                            break;
                        default:
                            result = "unknown";
                            break;
                    }

                }
                else 
                {
                    result = value.ToString();  
                }
                return result;
			}
            
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(StringAlignment) || sourceType == typeof(MultiLanguageString)) 
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Strings are used as they are and a MultiLanguageString is reduced to its text. Any
			// other type, and null, leaves stringValue null and reaches the base converter.
			string stringValue = value as string;
            if (!(value is string))
            {
                stringValue = (value as MultiLanguageString)?.ToString();
            }

			if (stringValue != null)
			{
                // Labels are checked in the order near, center, far; for example, the text of the
                // center label yields StringAlignment.Center. Unmatched text returns null instead
                // of trying the base enum parse, so a member name such as "Near" counts only if it
                // equals a label's text.
                if (stringValue == multiNear.ToString())
                {
                    return StringAlignment.Near;
                }
                if (stringValue == multiCenter.ToString())
                {
                    return StringAlignment.Center;
                }
                if (stringValue == multiFar.ToString())
                {
                    return StringAlignment.Far;
                }
				return null;
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override bool IsValid(ITypeDescriptorContext context, object value)
		{
			// Uses the same text extraction as ConvertFrom: strings and label objects are valid
			// only when they equal one of the three labels' text. Other values use the base check.
			string stringValue = value as string;
            if (!(value is string))
            {
                stringValue = (value as MultiLanguageString)?.ToString();
            }
            if (stringValue != null)
            {
                if (stringValue == multiNear.ToString())
                {
                    return true;
                }
                if (stringValue == multiCenter.ToString())
                {
                    return true;
                }
                if (stringValue == multiFar.ToString())
                {
                    return true;
                }

				return false;
			}
			return base.IsValid(context, value);
		}

		#endregion
	}
}
