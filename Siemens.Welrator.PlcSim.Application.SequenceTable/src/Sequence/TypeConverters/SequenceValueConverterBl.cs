using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.SimTable.TypeConverters;
using static Siemens.Welrator.PlcSim.BL.Common.StringExtension;

namespace Siemens.Welrator.PlcSim.Sequence.TypeConverters
{
    /// <summary>
    /// The type converter is declared in the SequenceTable->Generic->Override. 
    /// These attributes are used automatically by the framework.
    /// The type converter is also used by the PAFL-FBD->Sequence->Override
    /// </summary>
    [UsedImplicitly]
    internal class SequenceValueConverterBlFactory : SimpleBlFactory<SequenceValueConverter>
    {
    }

    /// <summary>
    /// The type converter is used in the SimTable grid to show values as strings dependent on the chosen format selection.
    /// Additionaly the type converter is also used by the PAFL-FBD->Sequence->Override to show values in the GridDlg
    /// </summary>
    internal class SequenceValueConverter : ValueConverterRedesign
    {
        /// <summary>
        /// Gets the sequence value converter factory.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        public static SequenceValueConverter GetBl(ICoreObject row)
        {
            // The string key selects which registered converter is returned. The row must not be
            // null.
            return row.GetBl<SequenceValueConverter>("PlcSim.Sequence.TypeConverters.Value");
        }

        // bool-checks to make code more readable
        #region Checks

        private static bool IsIImmediateModify(object value)
        {
            return value is IImmediateModify;
        }

        private static bool IsIModify(object value)
        {
            return value is IModify;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the formattable row.
        /// </summary>
        /// <value>The formattable row.</value>
        private IFormattableRow FormattableRow => CoreObject.GetAttributes<IFormattableRow>();

        /// <summary>
        /// Gets the address.
        /// Bit should not have more than one byte to be formatted
        /// </summary>
        /// <value>The address.</value>
        private IAddress Address => CoreObject.GetAttributes<IAddress>();

        /// <summary>
        /// Gets the current format.
        /// </summary>
        /// <value>The current format.</value>
        private Format CurrentFormat => FormattableRow.FormatSelection;

        /// <summary>
        /// Gets the width of the bit.
        /// </summary>
        /// <value>The width of the bit.</value>
        private long BitWidth => Address.BitWidth;

        #endregion

        #region typeconverter->to

        /// <summary>
        /// Converts the specified value from type IModify to type string.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The Value to convert.</param>
        /// <param name="destinationType">The Type to convert the source value to.</param>
        /// <returns>The converted string representing the value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            // The format may be overridden below when the row has no bit width.
            var format = CurrentFormat;
            CoreBlob coreValue = null;
            var error = "error";

            if (IsIImmediateModify(value))
            {
                var valueConcrete = (IImmediateModify)value;
                coreValue = valueConcrete.Value;
                error = valueConcrete.InvalidInput;
            }
            // A value implementing both interfaces is read through IModify, because that check
            // runs second.
            if (IsIModify(value))
            {
                var valueConcrete = (IModify)value;
                coreValue = valueConcrete.Value;
                error = valueConcrete.InvalidInput;
            }

            // Only an empty InvalidInput lets the stored value through. A value of neither
            // interface keeps "error" and shows it.
            if (error != "")
                return error;

            // No blob is shown as an empty cell.
            if (coreValue == null)
                return "";

            var byteArray = coreValue.ReadToArray();

            // No address, address is bitwidth 0?
            if (BitWidth == 0)
            {
                // Without a bit width no format can size the value, so it is shown as an integer.
                format = Format.Signed;
            }

            // sanity check, byte array from blob should be at least length 1
            if (byteArray.Length == 0)
            {
                // An empty blob is treated as one zero byte, so byteArray[0] below exists and the
                // cell shows 0 or unchecked.
                byteArray = new byte[1];
            }

            // For checkbox cells only the first byte counts, and any non-zero value is checked.
            if (destinationType == typeof(CheckState))
                return byteArray[0] > 0 ? CheckState.Checked : CheckState.Unchecked;

            // A width of 0 is formatted as 64 bits.
            return ValueConvertersByFormat[format].GetString(BitWidth == 0 ? 64 : BitWidth, byteArray);
        }

        #endregion
    }
}
