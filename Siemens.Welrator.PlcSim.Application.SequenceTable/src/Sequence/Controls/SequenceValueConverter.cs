/*
 * Turns user input for one address into a ValueConcrete that holds raw bytes, using the value
 * converter registered for a format. It accepts strings and CheckState values, and a CheckState is
 * first rewritten as "TRUE" or "FALSE". The format given at construction is only a hint, because
 * the input text can lead to a different guessed format.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.TypeConverters;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Siemens.Welrator.PlcSim.Sequence.Controls
{
    public class SequenceValueConverter
    {
        readonly Format Format;
        readonly IAddress Address;

        /// <summary>
        /// Resolved from the container once, when the type is first used. This field must stay
        /// above ValueConvertersByFormat because static initializers run in textual order.
        /// </summary>
        private static readonly List<IValueConverter> Converters = CreateValueConverters();

        /// <summary>
        /// ToDictionary throws on duplicate keys, so each converter must report a distinct Format.
        /// </summary>
        private static readonly Dictionary<Format, IValueConverter> ValueConvertersByFormat =
            Converters.ToDictionary(c => c.Format);

        public SequenceValueConverter(
            IAddress address,
            Format format)
        {
            Address = address;
            Format = format;
        }

        private static List<IValueConverter> CreateValueConverters()
        {
            return Ioc.Resolve<ValueConverters>().Create();
        }

        public bool CanConvertFrom(Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            if (sourceType == typeof(System.Windows.Forms.CheckState))
                return true;

            return false;
        }

        public bool CanConvertTo(Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;

            if (destinationType == typeof(System.Windows.Forms.CheckState))
                return true;

            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any errors during conversion should be handled.")]
        public object ConvertFrom(object value)
        {
            // Without an address there is no bit width, so the result is null rather than a
            // ValueConcrete.
            if (Address == null)
                return null;

            var format = Format;
            var bitWidth = Address.BitWidth;
            // Starts as an error marker. Input that is not a string is returned in this state,
            // with no Value set.
            var cellValue = new ValueConcrete()
            {
                InvalidInput = "error"
            };

            if (value is System.Windows.Forms.CheckState)
            {
                value = ((System.Windows.Forms.CheckState)value) == System.Windows.Forms.CheckState.Checked ? "TRUE" : "FALSE";
            }

            if (!(value is string))
            {
                return cellValue;
            }

            var stringValue = (string)value;

            try
            {
                format = PlcSim.Common.Ioc.Resolve<PlcSim.Common.Validators.FormatValidator>().GuessFormat(stringValue, format);
                // A bit width of 0 is treated as 64 bits. A guessed format with no registered
                // converter throws KeyNotFoundException, which is handled by the catch below.
                var bytes = ValueConvertersByFormat[format].ConvertFromString(bitWidth == 0 ? 64 : bitWidth, stringValue);
                cellValue.Value = new CoreBlob(bytes);
                cellValue.InvalidInput = "";
            }
            catch (Exception)
            {
                // On failure the original text is kept as InvalidInput, and its ASCII bytes become
                // the value.
                cellValue.InvalidInput = stringValue;
                cellValue.Value = new CoreBlob(Encoding.ASCII.GetBytes(value.ToString()));
            }

            return cellValue;
        }
    }
}
