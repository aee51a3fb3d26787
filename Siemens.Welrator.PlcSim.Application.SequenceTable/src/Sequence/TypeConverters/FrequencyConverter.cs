using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Constants;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.PlcSim.Sequence.TypeConverters
{
    /// <summary>
    /// Converts between typed frequency text and a 4-byte blob with the most significant byte
    /// first. Both directions go through the ValueConcrete/IImmediateModify pair.
    /// </summary>
    internal class FrequencyConverter : TypeConverter
    {
        #region Constructors

        public FrequencyConverter()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        #endregion

        #region typeconverter->from

        /// <summary>
        /// Determines whether this value converter can convert from the specifed type Frequency to an Value.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you want to convert from.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification="Is already checked, that context.instance is a string (indirectly).")]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // One object carries either the stored value or the rejected text. "error" is kept
            // only when the input is not a string at all.
            var invalid = new ValueConcrete
                          {
                              InvalidInput = "error"
                          };
            var text = value as string;
            if (text == null) return invalid;

            invalid.InvalidInput = text;
            try
            {
                int intValue;
                // Non-integer text is returned with the typed text kept as InvalidInput, so the
                // cell can show it again.
                if (!int.TryParse(text, out intValue))
                    return invalid;

                // Values are clamped to 1..MaximumSequenceSignalHz, e.g. 0 or -5 become 1.
                if (intValue < 1)
                    intValue = 1;

                intValue = Math.Min(intValue, SequenceConstants.MaximumSequenceSignalHz);

                invalid.InvalidInput = "";

                // BitConverter uses host order, which is little-endian on x86/x64. Reversing
                // stores the most significant byte first, e.g. 50 becomes 00 00 00 32.
                var blob = BitConverter.GetBytes(intValue);
                blob = blob.Reverse().ToArray();

                invalid.Value = new CoreBlob(blob);
            }
            catch (OverflowException)
            {
            }
            return invalid;
        }

        #endregion

        #region typeconverter->to

        /// <summary>
        /// Determines whether this value converter can convert an Frequency to a string.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                                         Type destinationType)
        {
            // The value must implement IImmediateModify, otherwise the cast throws.
            var valueConcrete = (IImmediateModify) value;
            // Rejected input is echoed back unchanged instead of a number.
            if (valueConcrete.InvalidInput.Exists())
                return valueConcrete.InvalidInput;

            var byteArray = valueConcrete.Value.ReadToArray();
            var byteArrayReversed = byteArray.Reverse().ToArray();
            // The bytes are reversed back and padded with zeros to four bytes. A short blob 00 32
            // reverses to 32 00, pads to 32 00 00 00 and reads as 50. From a longer blob only its
            // last four bytes count.
            var integer = BitConverter.ToInt32(byteArrayReversed.Concat(Enumerable.Repeat<byte>(0, 4)).Take(4).ToArray(), 0);

            if (destinationType == typeof(int))
                return integer;

            return integer.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
