/*
 * Offers a fixed list of point sizes from 6 to 96 as drop-down choices for an integer property in
 * a property grid. Only boxed integers from that same list count as valid. Conversion itself is
 * left to the standard integer converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class FontSizeConverter : Int32Converter
    {
        private List<int> m_InstalledFontSizes;

        public FontSizeConverter()
        {
            // The order of these additions is the order in which the choices appear. The list is
            // filled once per instance, and no other member of the class changes it.
            m_InstalledFontSizes = new List<int>(13);
            m_InstalledFontSizes.Add(6);
            m_InstalledFontSizes.Add(8);
            m_InstalledFontSizes.Add(10);
            m_InstalledFontSizes.Add(12);
            m_InstalledFontSizes.Add(14);
            m_InstalledFontSizes.Add(16);
            m_InstalledFontSizes.Add(20);
            m_InstalledFontSizes.Add(24);
            m_InstalledFontSizes.Add(28);
            m_InstalledFontSizes.Add(36);
            m_InstalledFontSizes.Add(48);
            m_InstalledFontSizes.Add(72);
            m_InstalledFontSizes.Add(96);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(m_InstalledFontSizes);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            // Strings such as "12" are rejected here even though they would parse. An int such as
            // 11 also fails, because only listed sizes count.
            if (value is int)
            {
                if (m_InstalledFontSizes.Contains((int)value))
                    return true;
                else
                    return false;
            }
            return false;
        }
    }
}
