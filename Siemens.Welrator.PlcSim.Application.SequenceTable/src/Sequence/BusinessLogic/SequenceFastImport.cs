/*
 * Fills the rows of a sequence table from imported text, one column at a time. Callers create a
 * row with CreateRow and then hand each cell to WriteAttribute. WriteAttribute routes the cell by
 * column name to a private Assign method, which parses the text and writes the row's address,
 * sequence, modify, format or comment attributes. WriteAddress and WriteName first turn a model
 * Address into text through the table's value converter and then take the same path. Several
 * columns read what earlier ones wrote, so Action must come before ActionParameter, Address and
 * Time before Format, and a tag from Name makes a later Address column be ignored.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.ObjectModel;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.Sequence.TypeConverters;
using Siemens.Welrator.PlcSim.SimTable;
using Siemens.Welrator.PlcSim.SimTable.ImportExport;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic
{
    /// <summary>
    /// Helper class to support the fast import of sequences (by programmatically creating sequence rows in the object model).
    /// </summary>
    public class SequenceFastImport
    {
        /// <summary>
        /// Resolved from the table in the constructor; WriteAddress and WriteName rely on it to
        /// turn a model Address into an IAddress.
        /// </summary>
        private readonly IValueConverter ValueConverter;
        private readonly AddressAndTagParser AddressAndTagParser;
        private readonly AddressToStringConverter Converter;


        private string TagName(IAddress address)
        {
            return AddressAndTagParser.GetTagNameByAddress(address);
        }

        /// <summary>
        /// A name that does not parse to a valid address is stored as plain tag text. Otherwise the
        /// whole parsed address is copied onto the row. The text the export writes for an address
        /// without a tag names no tag.
        /// </summary>
        private void AssignTagName(string tagName, ICoreObject row)
        {
            // The placeholder text for an untagged address is skipped, leaving the row's address
            // untouched.
            if (tagName == VariableService.Tags.TagService.DisplayWhenAddressHasNoTag)
            {
                return;
            }

            var address = AddressAndTagParser.GetAddress(tagName);
            if (!address.AddressIsValid)
            {
                row.GetAttributes<IAddress>().Tag = tagName;
                return;
            }

            if (address.Area == 0)
            {
                address.IsPeripheral = true;
            }
            row.GetAttributes<IAddress>().CopyFrom(address);
        }

        private Mnemonic ReadCurrentMnemonic(ICoreObject co)
        {
            // Falls back to Symbolic when the row offers no address service, so WriteAddress still
            // gets a mnemonic to format with.
            var addressService = co.GetDlc<IAddressService>("Siemens.Automation.DomainServices.AddressService");
            return addressService == null ? Mnemonic.Symbolic : addressService.CurrentMnemonic;
        }

        public SequenceFastImport(ICoreObject table)
        {
            AddressAndTagParser = Ioc.Resolve<AddressAndTagParser>();
            Converter = Ioc.Resolve<AddressToStringConverter>();
            ValueConverter = table.GetDlc<IValueConverter>("PlcSim.Sequence.ValueConverter");
        }

        /// <summary>
        /// factory method, created a new sequence row
        /// </summary>
        /// <param name="table">table, to which the new row belongs to</param>
        /// <returns>new sequence row</returns>
        public ICoreObject CreateRow(ICoreObject table)
        {
            if (table == null)
            {
                return null;
            }

            return SequenceRow.CreateInstance(table.Context, table);
        }

        /// <summary>
        /// Write any attribute
        /// </summary>
        /// <param name="row">to be written row</param>
        /// <param name="attrib">attribute of row to be write</param>
        /// <param name="value">written string-value</param>
        public void WriteAttribute(ICoreObject row, string attrib, string value)
        {
            if (row == null)
            {
                return;
            }

            AssignValue(attrib, value, row);
        }

        public void WriteActionParamter(ICoreObject row, ValueConcrete value)
        {
            // Stores the value as given, with no conversion and without touching InvalidInput,
            // unlike the ActionParameter column handled by AssignValue.
            row.GetAttributes<IImmediateModify>().Value = value.Value;
        }

        public void WriteAddress(ICoreObject row, Address value)
        {
            // The address is rendered as text in the row's current mnemonic and then parsed back
            // by AssignAddress. It only lands on the row when it parses as valid and the row
            // carries no tag yet.
            var stringValue = Converter.GetString(ValueConverter.ToIAddress(value), ReadCurrentMnemonic(row));
            AssignValue("Address", stringValue, row);
        }

        public void WriteName(ICoreObject row, Address value)
        {
            var address = ValueConverter.ToIAddress(value);
            // The tag name looked up for the address is stored through the same path as an
            // imported Name column.
            var tagName = TagName(address);
            AssignValue("Name", tagName, row);
        }

        private static void AssignAction(string action, ICoreObject row)
        {
            var actionType = FormatChecker.ReadActionType(action);
            var sequenceRow = row.GetAttributes<ISequenceRow>();
            sequenceRow.Action = actionType;

            // Frequency actions force Hz both on the stored unit and on the grid row's frequency
            // adapter, keeping the two in step.
            if (actionType == ActionType.Set_to_Frequency)
            {
                sequenceRow.Unit = UnitType.Hz;
                SequenceGridRow.GetBl(row).GetService<Adapters.FrequencyUnitAdapter>().PropertyValue = UnitType.Hz;
            }
        }

        private static void AssignValue(string actionParameter, ICoreObject row)
        {
            var sequenceRow = row.GetAttributes<IAddress>();
            // Values are parsed with Unsigned as the format. A result that is not a ValueConcrete
            // leaves the row unchanged; otherwise both the value and its InvalidInput flag are
            // written.
            var valueConverter = new Controls.SequenceValueConverter(sequenceRow, Format.Unsigned);

            var immediateModify = row.GetAttributes<IImmediateModify>();
            var result = valueConverter.ConvertFrom(actionParameter) as ValueConcrete;
            if (result == null)
            {
                return;
            }

            immediateModify.InvalidInput = result.InvalidInput;
            immediateModify.Value = result.Value;
        }

        private static void AssignToFrequency(string actionParameter, ICoreObject row)
        {
            var sequenceRow = row.GetAttributes<IAddress>();

            var frequencyConverter = Ioc.Resolve<FrequencyConverter>();
            var immediateModify = row.GetAttributes<IImmediateModify>();
            // Same write pattern as AssignValue, but the text is parsed by the shared
            // FrequencyConverter instead of the row's value converter.
            var result = frequencyConverter.ConvertFrom(actionParameter) as ValueConcrete;
            if (result == null)
            {
                return;
            }

            immediateModify.InvalidInput = result.InvalidInput;
            immediateModify.Value = result.Value;
        }

        private static void AssignTime(string time, ICoreObject row)
        {
            var sequenceRow = row.GetAttributes<ISequenceRow>();
            // Time text must be a whole number within Int32 range. For example "1500" becomes
            // 1500, while "1.5" throws and nothing is written. On success the time is marked valid
            // and any stored invalid time is cleared.
            sequenceRow.Time = Convert.ToInt32(time);
            sequenceRow.TimeIsValid = true;
            sequenceRow.InvalidTime = null;
        }

        private static void AssignFormat(string value, ICoreObject row)
        {
            var format = row.GetAttributes<IFormattableRow>();
            format.FormatSelection = ConvertStringToFormat(value, row);
        }

        private static Format ConvertStringToFormat(string formatAsString, ICoreObject row)
        {
            var formatSupport = Ioc.Resolve<FormatSupport>();
            var customFormats = formatSupport.GetCustomFormats("en-US");

            // The text is matched ordinally against the en-US names of the custom formats, and the
            // key of the first match is taken; text that matches none falls back to Unsigned.
            var format = customFormats.ContainsValue(formatAsString)
                ? customFormats.Where(fmt => string.Compare(fmt.Value.ToString("en-US"), formatAsString, StringComparison.Ordinal) == 0).Select(fmt => fmt.Key).FirstOrDefault()
                : Format.Unsigned;
            
            // Rows whose address does not count as valid get their own DefaultFormat instead,
            // whatever the text said.
            return HasValidAddress(row) ? format : row.GetAttributes<IFormattableRow>().DefaultFormat;
        }

        private static bool HasValidAddress(ICoreObject row)
        {
            var address = row.GetAttributes<IAddress>();
            if (!address.AddressIsValid)
            {
                return false;
            }

            // A row with a time above 0 also needs user-entered address text or a tag. With time 0
            // a valid address alone is enough, but with time 100 and neither present the row
            // counts as having no valid address.
            if (row.GetAttributes<ISequenceRow>().Time > 0 && !address.AddressUserInput.Exists() && !address.Tag.Exists())
            {
                return false;
            }
            return true;
        }

        private static void AssignComment(string value, ICoreObject row)
        {
            // Empty text, a null row and a deleted row are all skipped; otherwise the comment
            // becomes a new text attribute with the value as its default text.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (row == null)
            {
                return;
            }

            if (row.IsDeleted)
            {
                return;
            }

            row.GetAttributes<ICoreAttributes>().Comment = new CoreTextAttribute { DefaultText = value };
        }

        private void AssignAddress(string addressString, ICoreObject row)
        {
            // The text is parsed as tag-name input; a null or invalid result is ignored.
            var address = AddressAndTagParser.GetAddress(addressString, AddressAndTagParser.ExpectedInputType.TagName);
            if (address?.AddressIsValid != true)
            {
                return;
            }

            var coldAddress = row.GetAttributes<IAddress>();

            // An address is copied only while the row has no tag, so a tag already set by the Name
            // column wins over this column.
            if (coldAddress.Tag.IsNullOrEmpty())
            {
                coldAddress.CopyFrom(address);
            }
        }

        private void AssignValue(string attrib, string value, ICoreObject row)
        {
            // Empty values and a null row are ignored. So is any column name other than the seven
            // matched below, which are compared case-sensitively.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (row == null)
            {
                return;
            }

            switch (attrib)
            {
                case "Address":
                    AssignAddress(value, row);
                    break;
                case "Name":
                    AssignTagName(value, row);
                    break;
                case "Time":
                    AssignTime(value, row);
                    break;
                case "ActionParameter":
                    // Which parser applies depends on the Action already stored on the row, so the
                    // Action column has to be written first.
                    if (row.GetAttributes<ISequenceRow>().Action == ActionType.Set_to_Frequency)
                    {
                        AssignToFrequency(value, row);
                    }
                    else
                    {
                        AssignValue(value, row);
                    }
                    break;
                case "Format":
                    AssignFormat(value, row);
                    break;
                case "Action":
                    AssignAction(value, row);
                    break;
                case "Comment":
                    AssignComment(value, row);
                    break;
            }
        }
    }
}
