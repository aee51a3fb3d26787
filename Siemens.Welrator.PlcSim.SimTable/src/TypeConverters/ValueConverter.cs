/*
 * Windows Forms TypeConverter between table cell values and text or checkbox states, also usable
 * as an IDlc component. A static table maps each Format to one IValueConverter; it is built once
 * from the IoC-resolved ValueConverters factory. ConvertFrom turns text or a CheckState into a
 * ValueConcrete holding either bytes or the rejected input. ConvertTo reads the bytes from an
 * IModify or IImmediateModify and renders them with the converter for the cell's format. Both
 * methods start with GetFormatAndBitWidth, and a bit width of 0 is handled as 64 bits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using Ioc = Siemens.Welrator.PlcSim.Common.Ioc;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    internal partial class ValueConverter : TypeConverter, IDlc
    {
        public const string DlcId = "PlcSim.SimTable.TypeConverter.Value";

        /// <summary>
        /// Must stay above ValueConvertersByFormat, because static initializers run in textual
        /// order and the dictionary is built from this list. ToDictionary throws ArgumentException
        /// if two converters report the same Format.
        /// </summary>
        private static readonly List<IValueConverter> Converters = CreateValueConverters();

        protected static readonly Dictionary<Format, IValueConverter> ValueConvertersByFormat =
            Converters.ToDictionary(c => c.Format);

        /// <summary>
        /// Only stores the context and always returns true. The other IDlc members do nothing, and
        /// Clone returns null.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        public PreDetachResults CanUnload
        {
            get { return PreDetachResults.Allow; }
        }

        public string ClassName
        {
            get { return GetType().FullName; }
        }

        public IWorkingContext WorkingContext { get; private set; }

        private static List<IValueConverter> CreateValueConverters()
        {
            return Ioc.Resolve<ValueConverters>().Create();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof (string))
                return true;
            if (sourceType == typeof (CheckState))
                return true;
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof (string))
                return true;
            if (destinationType == typeof (CheckState))
                return true;
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Any errors during conversion should be handled.")]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            Format format;
            long bitWidth;
            // Starts out marked invalid with "error", so every early return reports a failure.
            var result = new ValueConcrete {InvalidInput = "error"};

            if (!GetFormatAndBitWidth(context, out format, out bitWidth))
            {
                return result;
            }

            if (value is CheckState)
            {
                // Checkbox states go through the same text path. Any state other than Checked,
                // including Indeterminate, becomes "FALSE".
                value = (CheckState)value == CheckState.Checked ? "TRUE" : "FALSE";
            }

            if (!(value is string))
            {
                return result;
            }

            var inputString = (string)value;

            try
            {
                // GuessFormat may choose a format other than the cell's, based on the text. The
                // bytes are then produced with that format's converter, and width 0 is parsed as
                // 64 bits.
                var guessedFormat = Ioc.Resolve<Common.Validators.FormatValidator>().GuessFormat(inputString, format);
                var bytes = ValueConvertersByFormat[guessedFormat].ConvertFromString((bitWidth==0)?64:bitWidth, inputString);
                result.Value = new CoreBlob(bytes);
                result.InvalidInput = "";
            }
            catch
            {
                // Any exception leaves Value unset and keeps the raw text in InvalidInput, so the
                // text can be shown again.
                result.InvalidInput = inputString;
            }
            return result;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            Format format;
            long bitWidth;
            if (!GetFormatAndBitWidth(context, out format, out bitWidth))
            {
                return value;
            }
            
            CoreBlob core = null;
            
            // If value implements neither interface, the "error" default is returned. If it
            // implements both, IModify wins because it is checked second.
            string error = "error";
            if (value is IImmediateModify)
            {
                var modify = (IImmediateModify) value;
                core = modify.Value;
                error = modify.InvalidInput;
            }
            if (value is IModify)
            {
                var modify = (IModify) value;
                core = modify.Value;
                error = modify.InvalidInput;
            }
            // A nonempty InvalidInput is returned in place of the value, so the user's rejected
            // text is displayed.
            if (!error.IsNullOrEmpty())
            {
                return error;
            }
            // With no blob, or an empty one, a single zero byte is used, so bytes[0] below always
            // exists.
            var bytes = new byte[1];
            if (core != null)
            {
                bytes = core.ReadToArray();
            }
            if (bitWidth == 0)
            {
                // Width 0 forces the Float converter at 64 bits. Its output is then discarded and
                // an empty string is returned.
                format = Format.Float;
            }
            if (bytes.Length == 0)
            {
                bytes = new byte[1];
            }
            if (destinationType == typeof (CheckState))
            {
                // Any nonzero first byte maps to Checked; zero maps to Unchecked.
                return (CheckState)(bytes[0] > 0 ? 1 : 0);
            }

            var result = ValueConvertersByFormat[format].GetString((bitWidth==0)?64:bitWidth, bytes);
            if (bitWidth == 0)
            {
                return (""); // empty for string so declaration invalid
            }

            return result;
        }
    }
}
