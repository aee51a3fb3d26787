/*
 * Maps curve styles between CurveStyle, EddValueItemType and two localized labels with the
 * resource keys PointPlusLine and PointsOnly. Every conversion reduces to one distinction:
 * Transparent on either enum maps to Transparent and the PointsOnly label. Every other value maps
 * to Data, the PointPlusLine label, or CurveStyle.Unknown. The constructor caches both labels and
 * lists them as standard values, and ConvertFrom and IsValid recognize those same instances.
 * Anything unhandled goes to the EnumConverter base built for EddValueItemType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class CurveValueItemTypeConverter : EnumConverter
	{
        /// <summary>
        /// Standard values: the data label first, then the transparent label; filled in the
        /// constructor only.
        /// </summary>
        private List<MultiLanguageString> m_Alignments;
        MultiLanguageString multiData;
        MultiLanguageString multiTransparent;

        public CurveValueItemTypeConverter()
            : base(typeof(EddValueItemType))
		{
            m_Alignments = new List<MultiLanguageString>();
            multiData = new MultiLanguageString("PointPlusLine", typeof(CurveValueItemTypeConverter));
            multiTransparent = new MultiLanguageString("PointsOnly", typeof(CurveValueItemTypeConverter));

            m_Alignments.Add(multiData);
            m_Alignments.Add(multiTransparent);
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new TypeConverter.StandardValuesCollection(m_Alignments);
		}

		#region Member of TypeConverter
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
            // There is no fallback to the base here: only these three destination types are
            // reported as supported.
            return (destinationType == typeof(EddValueItemType)
                     || destinationType == typeof(CurveStyle)
                     || destinationType == typeof(MultiLanguageString)
                     )
                     ;
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return null;

			// CurveStyle to EddValueItemType: Transparent stays Transparent and every other style
			// becomes Data.
			if (destinationType == typeof(EddValueItemType) && value is CurveStyle)
            {
                var curveStyle = (CurveStyle)value;
                if (curveStyle == CurveStyle.Transparent)
                {
                    return EddValueItemType.Transparent;
                }
                return EddValueItemType.Data;
            }

            if (destinationType == typeof(CurveStyle))
            {
                if (value is CurveStyle)
                {
                    return value;
                }
                // EddValueItemType to CurveStyle: Transparent maps back to Transparent, while Data
                // and any other member map to Unknown. So Data becomes Unknown, and Unknown
                // becomes Data again through the step above.
                if (value.GetType() == typeof(EddValueItemType))
                {
                    var eddValueItemType = (EddValueItemType)value;
                    if (eddValueItemType == EddValueItemType.Transparent)
                    {
                        return CurveStyle.Transparent;
                    }
                    return CurveStyle.Unknown;
                }
                if (value is string)
                {
                    return "todo_string";
                }
                if (value.GetType() == typeof(MultiLanguageString))
                {
                    return "todo_MultilanguageString";
                }
            }

			// A CurveStyle or an EddValueItemType gives the localized text of the matching label;
			// other source types go to the base converter.
			if (destinationType == typeof(string))
			{
                if (value is CurveStyle)
                {
                    var curveStyle = (CurveStyle)value;
                    if (curveStyle == CurveStyle.Transparent)
                    {
                        return multiTransparent.ToString();
                    }
                    return multiData.ToString();
                }
                if (value.GetType() == typeof(EddValueItemType))
                {
                    var eddValueItemType = (EddValueItemType)value;

                    switch (eddValueItemType)
                    {
                        case EddValueItemType.Data:
                            return multiData.ToString();
                        case EddValueItemType.Transparent:
                            return multiTransparent.ToString();
                        default:
                            return multiData.ToString();
                    }
                }
			}

            // Returns the cached label instances themselves, so ConvertFrom and IsValid can later
            // match them. A value of any other type also yields the data label.
            if (destinationType == typeof(MultiLanguageString))
            {
                if (value is CurveStyle)
                {
                    var curveStyle = (CurveStyle)value;
                    if (curveStyle == CurveStyle.Transparent)
                    {
                        return multiTransparent;
                    }
                    return multiData;
                }
                if (value.GetType() == typeof(EddValueItemType))
                {
                    switch ((EddValueItemType)value)
                    {
                        case EddValueItemType.Data:
                            return multiData;
                        case EddValueItemType.Transparent:
                            return multiTransparent;
                        default:
                            return multiData; 
                    }
                }
                return multiData;
            }
            
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(EddValueItemType) 
                     || sourceType == typeof(MultiLanguageString)
                     || base.CanConvertFrom(context, sourceType)
                     );
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value == null)
				return null;

            if (value.GetType() == typeof(EddValueItemType))
            {
                return value;
            }

            // Values that are neither EddValueItemType nor MultiLanguageString, plain strings
            // included, are handled by the base converter.
            if (!(value is MultiLanguageString))
            {
                return base.ConvertFrom(context, culture, value);
            }

            var multiString = (MultiLanguageString)value;
            // A cached label converts to CurveStyle, not EddValueItemType: the data label gives
            // Unknown and the transparent label gives Transparent. Any other MultiLanguageString
            // gives null.
            if (multiString == multiData)
            {
                return CurveStyle.Unknown;
            }
            if (multiString == multiTransparent)
            {
                return CurveStyle.Transparent;
            }

			return null;
		}

		public override bool IsValid(ITypeDescriptorContext context, object value)
		{
            // A MultiLanguageString is valid only when it equals one of the two cached labels
            // under ==; other values use the base check.
            if (value is MultiLanguageString)
            {
                var multiString = (MultiLanguageString)value;
                if (multiString == multiData)
                {
                    return true;
                }
                if (multiString == multiTransparent)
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
