/*
 * Converts between a sequence value's stored bytes and its display text for an address width and
 * Format. One converter per Format is resolved from Ioc when the type first loads and kept in a
 * static map shared by all instances. ConvertFrom turns typed text or a checkbox state into a
 * ValueConcrete holding either bytes or the rejected text. ConvertTo reverses that and returns
 * rejected text unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.Validators;
using Siemens.Welrator.PlcSim.SimTable.TypeConverters;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence
{
    [UsedImplicitly]   
    internal class ValueConverter : Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.IValueConverter, IDlc
    {
        private static readonly List<SimTable.TypeConverters.IValueConverter> Converters = Ioc.Resolve<ValueConverters>().Create();
        /// <summary>
        /// ToDictionary throws if two converters report the same Format, which surfaces as a
        /// type-initialization failure.
        /// </summary>
        private static readonly Dictionary<Format, SimTable.TypeConverters.IValueConverter> ValueConvertersByFormat = Converters.ToDictionary(c => c.Format);

        /// <inheritdoc />
        public string ConvertTo(byte[] value, long bitWidth, Format format)
        {
            // Convert.ToString turns a null result into an empty string.
            return Convert.ToString(ConvertTo(new ValueConcrete { Value = new CoreBlob(value) }, bitWidth, format));
        }

        /// <summary>
        /// Text is produced only for an object implementing IImmediateModify or IModify whose
        /// InvalidInput is empty. Other objects give "error", and a non-empty InvalidInput is
        /// returned as is. When both interfaces are present, the IModify values win because they
        /// are read last.
        /// </summary>
        private static object ConvertTo(object value, long bitWidth, Format format)
        {
            if (value == null) { return null; }

            Format textFormat = format;
            CoreBlob blob = null;
            string invalidInput = "error";

            IImmediateModify immediateModify = value as IImmediateModify;
            if (immediateModify != null)
            {
                blob =
                    immediateModify.Value;
                invalidInput = immediateModify.InvalidInput;
            }

            IModify modify = value as IModify;
            if (modify != null) 
            {
                blob =
                    modify.Value;
                invalidInput = modify.InvalidInput;
            }
                        
            if (invalidInput != "")
            {
                return invalidInput;
            }
            // Missing or empty bytes become one zero byte, so the converter always has input.
            byte[] bytes = new byte[1];
            if (blob != null)
            {
                bytes = blob.ReadToArray();
            }

            // Width 0 still formats as a 64-bit unsigned value, but that text is discarded and ""
            // is returned.
            if (bitWidth == 0)
            {
                textFormat = Format.Unsigned;
            }

            if (bytes.Length == 0)
            {
                bytes = new byte[1];
            }

            // A format missing from the map throws KeyNotFoundException.
            string valueString = ValueConvertersByFormat[textFormat].GetString(bitWidth == 0 ? 64 : bitWidth, bytes);
            return bitWidth == 0 ? "" : valueString;
        }

        /// <summary>
        /// A null address gives null, and input that is neither text nor a CheckState gives a value
        /// marked "error". A checked box becomes "TRUE" before parsing. The format is guessed from
        /// the text, so it can differ from the one requested, and width 0 is parsed as 64 bits. On
        /// any failure the typed text is stored as InvalidInput, which ConvertTo later returns.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Any errors during conversion should be handled.")]
        public object ConvertFrom(object value, IAddress address, Format format) 
        {
            if (address == null) { return null; }

            Format textFormat = format;
            long bitWidth = address.BitWidth;

            ValueConcrete valueToReturn = new ValueConcrete { InvalidInput = "error" };

            if (value is CheckState)
            {
                value = (CheckState)value == CheckState.Checked ? "TRUE" : "FALSE";
            }

            if (!(value is string))
            {
                return valueToReturn;
            }

            string valueString = (string)value;

            try
            {
                Format guessFormat = Ioc.Resolve<FormatValidator>().GuessFormat(valueString, textFormat);
                byte[] bytes = ValueConvertersByFormat[guessFormat].ConvertFromString(bitWidth == 0 ? 64 : bitWidth, valueString);

                valueToReturn.Value = new CoreBlob(bytes);
                // An empty InvalidInput is what lets ConvertTo format these bytes.
                valueToReturn.InvalidInput = "";
            }
            catch
            {
                valueToReturn.InvalidInput = valueString;
            }

            return valueToReturn;
        }

        /// <summary>
        /// A null address gives null; otherwise the fields go into a new Address wrapped by a
        /// ConcreteAddress.
        /// </summary>
        public IAddress ToIAddress(Address address)
        {
            if (address == null) { return null; }

            return new ConcreteAddress(
                                        new Address(address.Area,
                                                    address.BitOffset,
                                                    address.BitWidth,
                                                    address.IsPeripheral,
                                                    address.DataBlockNumber,
                                                    address.DataBlockArea),
                                        "", true, "", true);
        }

        public static string DlcId = "PlcSim.Sequence.ValueConverter";

        #region IDlc

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            this.WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
        }

        /// <summary>
        /// Returns null, so no instance is produced for another working context.
        /// </summary>
        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            return null;
        }

        PreDetachResults IDlc.CanUnload
        {
            get
            {
                return PreDetachResults.Detach;
            }
        }

        string IDlc.ClassName
        {
            get
            {
                return GetType().ToString();
            }
        }
        
        public IWorkingContext WorkingContext { get; private set ; }

        #endregion
    }
}
