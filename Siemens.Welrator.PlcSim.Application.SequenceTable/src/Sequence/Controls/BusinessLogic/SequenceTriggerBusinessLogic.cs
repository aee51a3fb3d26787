/*
 * Answers the trigger editor's questions about a sequence table: which tag or address a text
 * refers to, what type and format it has, which comparisons apply and whether a trigger value is
 * acceptable. Tags are looked up through the tag service and raw addresses through an address
 * parser. The type text for an address is obtained through a row of the table. The format map and
 * parser are filled in the constructor, and only when a table is given. Several checks chain
 * together: for example, IsCounter calls IsValidTagAddress, which calls FindTagByName and
 * FindTagByAddress before parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Validators;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;
using Siemens.Welrator.PlcSim.VariableService.Tags;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic
{
    public class SequenceTriggerBusinessLogic
    {
        /// <summary>
        /// Maps each format to its display text; the type text in autocomplete results is compared
        /// against these values to recover the format.
        /// </summary>
        private readonly Dictionary<Format, MultiLanguageString> SupportedFormats;

        private readonly TagService TagService = Ioc.Resolve<TagService>();

        /// <summary>
        /// These three lists are returned as they are by GetComparisonString, so a caller that
        /// changes one changes it for later calls too.
        /// </summary>
        private readonly List<string> BooleanComparisonString = new List<string>
        {
            "= TRUE", "= FALSE"
        };

        private readonly List<string> FloatComparisonString = new List<string>
        {
            "> Value", "< Value"
        };

        private readonly List<string> IntegerComparisonString = new List<string>
        {
            "= Value", "<> Value"
        };

        public SequenceTriggerBusinessLogic(ICoreObject table)
        {
            // With a null table the constructor returns early, leaving Table, the parser and the
            // format map null; GetType then returns an empty string, and the format and parser
            // methods need a table.
            if (table == null)
            {
                return;
            }

            Table = table;

            AddressAndTagParser = Ioc.Resolve<AddressAndTagParser>();
            var formatSupport = Ioc.Resolve<FormatSupport>();
            SupportedFormats = formatSupport.GetAllFormats();
        }

        private ICoreObject Table { get; }

        private AddressAndTagParser AddressAndTagParser { get; }

        public static string ParseOperation(string operation)
        {
            // Spaces are removed, case is ignored, and tests run from most to least specific: "=
            // true" gives "= TRUE" and "<>" is found before "<". Because "=" is tested before "<"
            // and ">", ">=" gives "=".
            var operationToCheck = operation.ToUpper().Replace(" ", "");
            if (operationToCheck.Contains("=TRUE"))
            {
                return "= TRUE";
            }
            if (operationToCheck.Contains("=FALSE"))
            {
                return "= FALSE";
            }
            if (operationToCheck.Contains("="))
            {
                return "=";
            }
            if (operationToCheck.Contains("<>"))
            {
                return "<>";
            }
            if (operationToCheck.Contains("<"))
            {
                return "<";
            }
            if (operationToCheck.Contains(">"))
            {
                return ">";
            }
            return string.Empty;
        }

        public bool CheckIfValueOfTriggerIsValid(IAddress address, string value)
        {
            if (address == null)
            {
                return false;
            }

            // The value is converted against the address with a boolean format. It counts as valid
            // only when the text is non-empty and conversion yields a ValueConcrete with no
            // invalid input; both checks are always evaluated.
            var converter = new SequenceValueConverter(address, Format.Boolean);

            var converted = converter
                .ConvertFrom(Convert.ToString(value)) as ValueConcrete;

            var isConverted = converted != null && string.IsNullOrEmpty(converted.InvalidInput);

            return !string.IsNullOrEmpty(value) & isConverted;
        }

        public static bool IsBooleanTrigger(string trigger)
        {
            // Exact match with one space, so it expects the form ParseOperation returns.
            return trigger == "= TRUE" || trigger == "= FALSE";
        }

        public static ICoreObject GetFirstRow(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                return null;
            }

            // The start row is the first linked row whose row logic reports it as the start; the
            // row collection is disposed when the loop ends or returns.
            using (var rows = coreObject.GetLinkedObjects("SequenceRows"))
            {
                foreach (var row in rows)
                {
                    if (SequenceGridRow.GetBl(row).IsStartRow)
                    {
                        return row;
                    }
                }
            }

            return null;
        }

        private static ICoreObject GetAnyRowFromTable(ICoreObject table)
        {
            // Any row will do, because it is only used to reach the type converters in GetType; an
            // empty table gives null.
            using (var rows = table.GetLinkedObjects("SequenceRows"))
            {
                if (rows.Count > 0)
                {
                    return rows[0];
                }
            }

            return null;
        }

        private bool IsCounterOrTimer(string name, string addr)
        {
            // A tag in an optimized data block is checked by its name, any other by its address
            // text.
            if (IsOptimizedDataBlock(name))
            {
                if (IsCounter(name) || IsTimer(name))
                {
                    return true;
                }
            }
            else
            {
                if (IsCounter(addr) || IsTimer(addr))
                {
                    return true;
                }
            }

            return false;
        }

        public TriggerControlAutoCompleteSolution FindTagByAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return null;
            }

            // The text is parsed into an IAddress, and the tag service is asked for a tag in that
            // area and data block number with the address's bit offset and width; a parse failure
            // or no tag gives null.
            var iAddress = (IAddress)Ioc.Resolve<AddressTypeConverter>().ConvertFromString(address);
            if (iAddress == null)
            {
                return null;
            }

            var tag = Ioc.Resolve<TagService>()
                .FindTagByAddress(new ControllerArea(iAddress.Area, iAddress.DataBlockNumber), iAddress.BitOffset, iAddress.BitWidth);

            if (tag == null)
            {
                return null;
            }

            return new TriggerControlAutoCompleteSolution(tag, GetType(iAddress));
        }

        public TriggerControlAutoCompleteSolution FindTagByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            var tag = TagService.FindMemberTag(name);
            if (tag == null)
            {
                return null;
            }

            // The type text is the display text of the tag's default format when that format is
            // supported, otherwise the table's default type for the tag's address.
            var type = SupportedFormats.TryGetValue(tag.Format.DefaultFormat, out var multiLanguageString)
                ? multiLanguageString.ToString()
                : GetType(tag.Address.CreateIAddress());

            return new TriggerControlAutoCompleteSolution(tag, type);
        }

        public string GetType(IAddress address)
        {
            if (Table == null)
            {
                return string.Empty;
            }

            var anyRow = GetAnyRowFromTable(Table);
            if (anyRow == null)
            {
                return string.Empty;
            }

            return SequenceTypeConverters.GetDefaultTypeForAddress(anyRow, address);
        }

        public Format GetFormat(MultiLanguageString type)
        {
            // Unsupported type text falls back to Boolean, and DateAndTime and TimeOfDay are also
            // reported as Boolean.
            if (!SupportedFormats.ContainsValue(type))
            {
                return Format.Boolean;
            }

            var format = FindFormat(type);

            return format is Format.DateAndTime or Format.TimeOfDay or Format.Boolean
                ? Format.Boolean : format;
        }

        public List<string> GetComparisonString(MultiLanguageString type)
        {
            // Type text that matches no supported format returns null, not an empty list.
            if (!SupportedFormats.ContainsValue(type))
            {
                return null;
            }

            // Boolean types get the TRUE/FALSE list and Float gets the greater/less list; every
            // other format, including ones not listed, gets the equal/not-equal list.
            switch (FindFormat(type))
            {
                case Format.Boolean:
                    return BooleanComparisonString;
                case Format.Unsigned:
                case Format.Signed:
                    return IntegerComparisonString;
                case Format.Character:
                case Format.DateAndTime:
                case Format.TimeOfDay:
                case Format.Time:
                case Format.S5Time:
                case Format.LongDateAndTime:
                    return IntegerComparisonString;
                case Format.Float:
                    return FloatComparisonString;
                default:
                    return IntegerComparisonString;
            }
        }

        private Format FindFormat(MultiLanguageString type)
        {
            // Returns the first format whose display text equals the given one. With no match the
            // enum's default value comes back, which GetFormat and GetComparisonString avoid by
            // checking ContainsValue first.
            return SupportedFormats.Where(t => t.Value.Equals(type)).Select(t => t.Key).FirstOrDefault();
        }

        public bool IsValidTagAndAddress(string tag)
        {
            // The same text must both name a known tag and parse as a valid address.
            return IsValidTagName(tag) && IsValidAddress(tag);
        }

        public IAddress GetValidAddress(string tag)
        {
            // A tag is preferred; otherwise the text is resolved as an address through GetTagInfo.
            if (IsValidTagAndAddress(tag))
            {
                return FindTagByName(tag)?.Address;
            }

            if (IsValidTagAddress(tag))
            {
                return GetTagInfo(tag)?.Address;
            }

            return null;
        }

        private bool IsValidAddress(string address)
        {
            var isValid = false;
            var iAddress = ConvertAddress(address, AddressAndTagParser.ExpectedInputType.Address);
            if (iAddress != null)
            {
                isValid = iAddress.AddressIsValid;
            }

            return isValid;
        }

        public bool IsValidTagAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }

            // A known tag name is replaced by its address string, so names and addresses both go
            // through the address lookup below.
            if (IsValidTagName(address))
            {
                var tagFromName = FindTagByName(address);
                if (tagFromName != null)
                {
                    address = tagFromName.AddressString;
                }
            }

            var tag = FindTagByAddress(address);

            if (tag == null)
            {
                // With no tag at that address, the text is accepted if it parses as a valid
                // address; with a tag, its format must pass the trigger validator.
                return IsValidAddress(address);
            }

            return TriggerValidator.IsFormatValid(FindFormat(new MultiLanguageString(tag.Type)));
        }

        public bool IsOptimizedDataBlock(string tag)
        {
            if (IsValidTagName(tag))
            {
                // Only text that names a known tag is checked; a raw address always gives false.
                var address = ConvertAddress(tag, AddressAndTagParser.ExpectedInputType.TagName);

                if (address != null && address.IsOptimizedDb())
                {
                    return true;
                }
            }

            return false;
        }

        private IAddress GetAddress(string tag)
        {
            var address = ConvertAddress(tag, AddressAndTagParser.ExpectedInputType.TagName)
                          ?? ConvertAddress(tag);
            return address;
        }

        public bool IsCounter(string tag)
        {
            // IsValidTagAddress runs first, so text whose tag has a format the validator rejects
            // is not reported as a counter.
            if (!IsValidTagAddress(tag))
            {
                return false;
            }

            var address = GetAddress(tag);

            return address != null && address.IsCounter();
        }

        public bool IsTimer(string tag)
        {
            if (!IsValidTagAddress(tag))
            {
                return false;
            }

            var address = GetAddress(tag);

            return address != null && address.IsTimer();
        }

        public bool IsValidTagName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            return FindTagByName(name) != null;
        }

        private IAddress ConvertAddress(string address,
            AddressAndTagParser.ExpectedInputType expectedInputType = AddressAndTagParser
                .ExpectedInputType.Address)
        {
            return AddressAndTagParser.GetAddress(address, expectedInputType);
        }

        public TriggerControlAutoCompleteSolution GetTagInfo(string tagAddress)
        {
            // An upper-cased copy with a "%" prefix is tried first, so "i1.0" becomes "%I1.0"; if
            // that does not parse to a valid address, the original text is tried unchanged.
            var tempAddr = tagAddress.ToUpperInvariant();

            if (!tagAddress.StartsWith("%"))
            {
                tempAddr = "%" + tempAddr;
            }

            var address = ConvertAddress(tempAddr);

            if (address == null || !address.AddressIsValid)
            {
                tempAddr = tagAddress;
                address = ConvertAddress(tempAddr);
            }

            if (address == null)
            {
                return null;
            }

            var tagName = string.Empty;
            // The tag lookup uses the chosen text, and an address without a tag gets an empty
            // name.
            var tag = FindTagByAddress(tempAddr);

            if (tag != null)
            {
                tagName = tag.Name;
            }

            var type = GetType(address);

            return new TriggerControlAutoCompleteSolution(tagName, tempAddr, type, address);
        }
    }
}
