/*
 * Offers installed font family names as standard values, with a localized default entry at the
 * top, and maps that entry to and from an empty string. The family list is read once in the
 * constructor, and IsValid then accepts only strings in that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Drawing.Text;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class FontConverter : TypeConverter
    {
        /// <summary>
        /// Sorted names of the families that support the regular style, with the default text at
        /// index 0.
        /// </summary>
        private List<string> m_InstalledFonts;

        public FontConverter()
            : base()
        {
            m_InstalledFonts = new List<string>();

            using (InstalledFontCollection fonts = new InstalledFontCollection())
            {
                foreach (FontFamily font in fonts.Families)
                {
                    if (font.IsStyleAvailable(FontStyle.Regular))
                    {
                        m_InstalledFonts.Add(font.Name);
                    }
                }
            }
            m_InstalledFonts.Sort();
            // The default text is inserted after sorting so it stays first; for example, families
            // B and A become [default text, A, B].
            m_InstalledFonts.Insert(0, this.GetDefaultText());
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(m_InstalledFonts);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Empty text is shown as the default entry; null stays null and other values keep
                // their ToString text.
                string stringValue = value != null ? value.ToString() : null;

                if (stringValue == string.Empty)
                {
                    return this.GetDefaultText();
                }
                else
                {
                    return stringValue;
                }
            }
            // Other destination types give null rather than an exception.
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue;
            if ((stringValue = value as string) != null)
            {
                // Reverse of ConvertTo: the default entry reads back as an empty string, and
                // non-string input gives null.
                if (stringValue == this.GetDefaultText())
                {
                    return string.Empty;
                }
                else
                {
                    return stringValue;
                }
            }
            return null;
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return (value is string && m_InstalledFonts.Contains(value.ToString()));
        }

        private string GetDefaultText()
        {
            // Reuses the DefaultColor resource of ColorTypeConverter wrapped in parentheses,
            // giving "(" + label + ")".
            return ("(" + new MultiLanguageString("DefaultColor", typeof(ColorTypeConverter)).ToString() + ")");
        }

    }
}
