/*
 * Serves as the type converter for sim table value cells. It turns user input, either text or a
 * checkbox state, into a value object that holds a CoreBlob, and turns stored values back into
 * display text or a checkbox state. CoreObject must be set before converting, because every call
 * reads the row's format selection and bit width from it. Parsing guesses the input's format and
 * uses that entry of a converter table shared by all instances, while display uses the row's
 * selected format. Rejected input is kept in the value object so it can be shown back unchanged.
 */
namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;    
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.Validators;

    public class ValueConverterRedesign : TypeConverter, IBusinessLogicObject
    {
        private static readonly List<IValueConverter> Converters = CreateValueConverters();
        /// <summary>
        /// Protected, so derived converters such as the checkbox converter share this one table.
        /// </summary>
        protected static readonly Dictionary<Format, IValueConverter> ValueConvertersByFormat = Converters.ToDictionary(c => c.Format);

        public static ValueConverterRedesign GetBl(ICoreObject row)
        {
            return row.GetBl<ValueConverterRedesign>("PlcSim.SimTable.TypeConverters.ValueConverterRedesign");
        }

        /// <summary>
        /// Row core object whose IFormattableRow and IAddress attributes drive every conversion.
        /// </summary>
        public ICoreObject CoreObject { get; set; }

        private static List<IValueConverter> CreateValueConverters()
        {
            return Ioc.Resolve<ValueConverters>().Create();
        }

        /// <summary>
        /// Test if it is possible to convert from the other type
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            if (sourceType == typeof(CheckState))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Test if it is possible to convert to the other type
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            if (destinationType == typeof(CheckState))
            {
                return true;
            }

            return false;
        }
        static Format GuessFormat(string inputString, Format expectedFormat)
        {
            return Ioc.Resolve<FormatValidator>().GuessFormat(inputString, expectedFormat);
        }

        /// <summary>
        /// Converting value from the outside (e.g. UI) to a CoreBlob value
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any errors during conversion should be handled.")]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var dtRow = CoreObject.GetAttributes<IFormattableRow>();
            var address = CoreObject.GetAttributes<IAddress>();

            var format = dtRow.FormatSelection;
            long bitCount = address.BitWidth;

            // Starts out failed with the marker "error". The marker is cleared only after a
            // successful parse, so a value that is not a string returns it.
            var retVal = new ValueConcrete() { InvalidInput = "error" };

            // if its a checkbox we need to convert the check state first
            if (value is CheckState)
            {
                // A checkbox state is turned into a boolean literal and then takes the same path
                // as typed text; Indeterminate maps to "FALSE".
                value = (CheckState)value == CheckState.Checked ? "TRUE" : "FALSE";
            }

            if (!(value is string))
            {
                return retVal;
            }

            string inputString = (string)value;

            try
            {
                // check the input against all possible format parsers
                var guessedFormat = GuessFormat(inputString, format);
                // A bit width of 0 is parsed as 64 bits.
                var bytes = ValueConvertersByFormat[guessedFormat].ConvertFromString(bitCount == 0 ? 64 : bitCount, inputString);

                retVal.Value = new Automation.ObjectFrame.CoreBlob(bytes);
                retVal.InvalidInput = "";
            }
            catch
            {
                // The typed text itself becomes the invalid input and Value is not assigned, so
                // ConvertTo later shows exactly what the user entered.
                retVal.InvalidInput = inputString;
            }

            return retVal;
        }


        /// <summary>
        /// Converting value from a CoreBlob to a string that can be display on the UI
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var dtRow = CoreObject.GetAttributes<IFormattableRow>();
            var address = CoreObject.GetAttributes<IAddress>();

            var format = dtRow.FormatSelection;
            long bitCount = address.BitWidth;

            CoreBlob inputValue = null;
            // The default means a value that implements neither interface is displayed as "error".
            string inputInvalidInput = "error";

            // always check if the current value did parse correct
            if (value is IImmediateModify)
            {
                var concrete = (IImmediateModify)value;
                inputValue = concrete.Value;
                inputInvalidInput = concrete.InvalidInput;
            }
            // If a value implements both interfaces, IModify is read last and its fields win.
            if (value is IModify)
            {
                var concrete = (IModify)value;
                inputValue = concrete.Value;
                inputInvalidInput = concrete.InvalidInput;
            }

            // Any non-empty invalid input is returned as the display text, even when a CheckState
            // was requested.
            if (inputInvalidInput != "")
            {
                return inputInvalidInput;
            }

            // With no blob, the value is read as a single zero byte.
            var inputBytes = new byte[1];

            if (inputValue != null)
            {
                inputBytes = inputValue.ReadToArray();
            }

            if (bitCount == 0)
            {
                format = Format.Hexadecimal;
            }
            if (inputBytes.Length == 0)
            {
                inputBytes = new byte[1];
            }

            // Checked whenever the first byte is nonzero, whatever the format or width.
            if (destinationType == typeof(CheckState))
            {
                return inputBytes[0] > 0 ? CheckState.Checked : CheckState.Unchecked;
            }
            else
            {
                // A width of 0 is formatted as 64-bit hex, but the result is then dropped and an
                // empty string returned.
                string result = ValueConvertersByFormat[format].GetString(bitCount == 0 ? 64 : bitCount, inputBytes);

                if (bitCount==0)
                    return "";
                else
                    return result;
            }
        }
    }
}
