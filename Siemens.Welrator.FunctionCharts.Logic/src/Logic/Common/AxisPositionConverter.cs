/*
 * Converts AxisPosition values to and from raw bytes, localized display text and
 * MultiLanguageString objects for property editing. The constructor builds one MultiLanguageString
 * per position and keeps both in a list, which GetStandardValues offers. ConvertFrom and IsValid
 * recognize those same instances again, so a chosen entry maps back to its enum member. Values
 * that the overrides do not handle fall through to the EnumConverter base built for AxisPosition.
 */
using System.ComponentModel;
using System.Collections.Generic;
using FunctionCharts = Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using Siemens.Automation.Basics;
using FC = Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
 

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class AxisPositionConverter : EnumConverter
	{
		/// <summary>
		/// Standard values in display order, left first and then right; filled once in the
		/// constructor and not changed afterwards.
		/// </summary>
		private List<MultiLanguageString> m_Alignments;
        MultiLanguageString multiLeft;
        MultiLanguageString multiRight;

        public AxisPositionConverter()
            : base(typeof(Interfaces.AxisPosition))
		{
			m_Alignments = new List<MultiLanguageString>();
            multiLeft = new MultiLanguageString("PositionLeft", typeof(AxisPositionConverter));
            multiRight = new MultiLanguageString("PositionRight", typeof(AxisPositionConverter));
            
            m_Alignments.Add(multiLeft);
            m_Alignments.Add(multiRight);
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new TypeConverter.StandardValuesCollection(m_Alignments);
		}

		#region Member of TypeConverter
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
            //allow "Eenum"-Types (UInt8/Enum byte)
            if (destinationType == typeof(FC.AxisPosition) ||
                destinationType == typeof(byte) ||
                destinationType == typeof(MultiLanguageString))
            {
                return true;
            }
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return null;

            // Only bytes equal to the Left or Right member values are mapped here; any other byte
            // falls through the remaining checks to the base converter.
            if (destinationType == typeof(FC.AxisPosition) && value.GetType() == typeof(byte))
            {
                switch ((byte)value)
                {
                    case (byte)FC.AxisPosition.Left:
                        return FC.AxisPosition.Left;
                    case (byte)FC.AxisPosition.Right:
                        return FC.AxisPosition.Right;
                }
             }

			// An AxisPosition becomes the text of its cached label; an unlisted member falls
			// through to the later checks.
			if (destinationType == typeof(string) && value.GetType() == typeof(FC.AxisPosition))
			{
                switch ((FC.AxisPosition)value)
                {
                    case FC.AxisPosition.Left :
                        return multiLeft.ToString();
                    case FC.AxisPosition.Right:
                        return multiRight.ToString();
                }
			}
            // Any source value reaches this branch; it is unboxed as an int and then narrowed to
            // byte.
            if (destinationType == typeof(byte))
            {
                return (byte)(int)value;
            }
            if (destinationType == typeof(MultiLanguageString) && value.GetType() == typeof(FC.AxisPosition))
            {
                switch ((FC.AxisPosition)value)
                {
                    case FC.AxisPosition.Left:
                        return multiLeft;
                    case FC.AxisPosition.Right:
                        return multiRight;
                }
            }
            
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
            if (sourceType == typeof(FC.AxisPosition) || sourceType == typeof(MultiLanguageString)) 
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value == null)
				return null;

            // AxisPosition input passes through unchanged, so converting from the target type
            // itself is an identity.
            if (value is FC.AxisPosition)
            {
                return value;
            }
            if (!(value is MultiLanguageString))
            {
                // Strings and other non-label types are parsed by the EnumConverter base.
                return base.ConvertFrom(context, culture, value);
            }
            var multiString = (MultiLanguageString)value;
            if (multiString == multiLeft)
            {
                return FC.AxisPosition.Left;
            }
            if (multiString == multiRight)
            {
                return FC.AxisPosition.Right;
            }

			// A MultiLanguageString equal to neither cached label yields null rather than an
			// exception.
			return null;
		}

		public override bool IsValid(ITypeDescriptorContext context, object value)
		{
            // Only MultiLanguageString input is judged here: it is valid exactly when it equals
            // one of the two cached labels under the type's == operator. Anything else is left to
            // the base check.
            if (value is MultiLanguageString)
            {
                var multiString = (MultiLanguageString)value;
                if (multiString == multiLeft)
                {
                    return true;
                }
                if (multiString == multiRight)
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
