using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;
using Siemens.Welrator.PlcSim.VariableService.Tags;
using Convert = System.Convert;

namespace Siemens.Welrator.PlcSim.BL.VariableService
{
    /// <summary>
    /// Parses address and tag.
    /// </summary>
    [UsedImplicitly]
    public partial class AddressAndTagParser : IDisposable
    {
        /// <summary>
        /// Keys are the one-letter width suffix after the area. The empty key means no suffix,
        /// which is a bit address, the same as X.
        /// </summary>
        private static readonly Dictionary<string, long> WidthLookup = new Dictionary<string, long>
        {
            { string.Empty, 1 },
            { "X", 1 },
            { "B", 8 },
            { "W", 16 },
            { "D", 32 }
        };

        /// <summary>
        /// Several letters map to one area: E and A give input and output, and Z gives counter, as
        /// C does.
        /// </summary>
        private static readonly Dictionary<string, ObjectModel.Model.Area> AreaLookup =
            new Dictionary<string, ObjectModel.Model.Area>
            {
                { "M", ObjectModel.Model.Area.Memory },
                { "I", ObjectModel.Model.Area.Input }, // E is german input as well as I Input (P.I - 555)
                { "Q", ObjectModel.Model.Area.Output },
                { "E", ObjectModel.Model.Area.Input },
                { "A", ObjectModel.Model.Area.Output },
                { "DB", ObjectModel.Model.Area.DataBlock },
                { "T", ObjectModel.Model.Area.Timer },
                { "C", ObjectModel.Model.Area.Counter },
                { "Z", ObjectModel.Model.Area.Counter },
            };

        private readonly TagService Tags;
        private readonly TagToAddressConverter TagConverter;

        public enum ExpectedInputType
        {
            TagName,
            Address
        }

        /// <summary>
        /// Raised when tags have changed
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Bad rule.")]
        public event Action TagsChanged = () => { };

        /// <summary>
        /// Initializes a new instance of <see cref="AddressAndTagParser"/> class
        /// </summary>
        /// <param name="tagService">The tag service used to look up addresses by tag name</param>
        /// <param name="tagConverter">The converter class used to translate tags into addresses</param>
        public AddressAndTagParser(TagService tagService, TagToAddressConverter tagConverter)
        {
            this.RegisterSingleton();
            Tags = tagService;
            TagConverter = tagConverter;
            // Tag updates are passed on as TagsChanged. Dispose must run to detach this handler
            // from the tag service.
            Tags.TagsUpdated += OnTagServiceUpdated;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Tags.TagsUpdated -= OnTagServiceUpdated;
        }

        private void OnLimitsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            TagsChanged();
        }

        private void OnTagServiceUpdated()
        {
            // TagsChanged starts with an empty handler, so it can be raised without a null check.
            TagsChanged();
        }

        /// <summary>
        /// Determines whether the provided string is a tag or an address.
        /// </summary>
        /// <param name="tagNameOrAddress">The input.</param>
        /// <param name="inputType">Determines in which order to try to resolve the input first.</param>
        /// <returns>An <see cref="IAddress"/> representing input</returns>
        public IAddress GetAddress(string tagNameOrAddress, ExpectedInputType inputType = ExpectedInputType.TagName)
        {
            // Tag lookup runs first unless an address is expected, in which case the order is
            // reversed.
            var executionChain = new List<Func<string, IAddress>> { GetAddressByTagName, GetAddressByStringAddress };
            if (inputType == ExpectedInputType.Address)
            {
                executionChain.Reverse();
            }

            // A result is accepted only if both address and tag are valid. The string parser
            // reports TagIsValid true even when no tag covers the location, so "M10.0" alone is
            // accepted.
            var addr1 = executionChain[0](tagNameOrAddress);
            if (addr1.AddressIsValid && addr1.TagIsValid)
            {
                return addr1;
            }

            var addr2 = executionChain[1](tagNameOrAddress);
            if (addr2.AddressIsValid && addr2.TagIsValid)
            {
                return addr2;
            }

            // If neither attempt fully succeeds, the result of the expected kind of input is
            // returned, so the user sees that failure.
            return addr1;
        }

        /// <summary>
        /// Parses an address from a tag name
        /// </summary>
        /// <param name="userEnteredTagName">A string containing a tag name which might be valid</param>
        /// <returns>A valid address if the tag name was not empty and is known to the controller (returned by TIA Openness)</returns>
        public IAddress GetAddressByTagName(string userEnteredTagName)
        {
            TagInstance tag = Tags.FindMemberTag(userEnteredTagName);
            if (tag == null)
            {
                // An unknown name gives an invalid address that keeps the name in Tag, with
                // TagIsValid false.
                return CreateAnInvalidAddressFromTagName(userEnteredTagName);
            }

            IAddress addr = TagConverter.GetAddressFromTag(tag);

            // Input tags are always marked peripheral. Output tags are peripheral only if the
            // entered name ends with ":P" in any case. Other areas keep what the converter set.
            if (addr.Area == ObjectModel.Model.Area.Input)
            {
                addr.IsPeripheral = true;
            }
            else if (addr.Area == ObjectModel.Model.Area.Output)
            {
                var isPeripheral = userEnteredTagName.EndsWith(":P", StringComparison.OrdinalIgnoreCase);
                addr.IsPeripheral = isPeripheral;
            }

            return addr;
        }

        /// <summary>
        /// Creates an Address instance from a tag name
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <returns>A ConcreteAddress containing an address created from the provided tag name</returns>
        public ConcreteAddress CreateAnInvalidAddressFromTagName(string tagName)
        {
            // All-zero location, empty user input and both flags false; only the entered name is
            // kept.
            return new ConcreteAddress(
                new Address(0, 0, 0, false, 0, DataBlockArea.Classic), string.Empty, false, tagName, false);
        }

        /// <summary>
        /// Queries the name of a tag pointing to the given memory
        /// </summary>
        /// <param name="address">An address to look</param>
        /// <returns>Full name of tag as a string including group and datablock name or null if this memory location is not exported to a tag table</returns>
        public string GetTagNameByAddress(IAddress address)
        {
            ControllerArea controllerArea = new ControllerArea(address.Area, address.DataBlockNumber, string.Empty);
            // Returns null when no tag covers this offset and width in the given area and data
            // block.
            var tag = Tags.FindTagByAddress(controllerArea, address.BitOffset, address.BitWidth);
            return tag?.GetFullName();
        }

        /// <summary>
        /// Parses an address from a string
        /// </summary>
        /// <param name="userInput">A string containing an address which might be valid</param>
        /// <returns>A valid address if the address input is non empty and parsable</returns>
        public IAddress GetAddressByStringAddress(string userInput)
        {
            string address = userInput;
            // This is the result of every failed step: an invalid address that keeps the original
            // input for display, with TagIsValid true because no tag name was involved.
            var returnAddress = new ConcreteAddress(
                    new Address(0, 0, 0, false, 0, DataBlockArea.Classic),
                    userInput,
                    false,
                    string.Empty,
                    true);

            if (string.IsNullOrEmpty(address))
            {
                return returnAddress;
            }

            // Upper-case the input, remove every '%', then trim. Example: " %db5.dbx2.1 " becomes
            // "DB5.DBX2.1".
            address = address.ToUpperInvariant();

            address = address.Replace("%", string.Empty);
            address = address.Trim();

            // Each TryParse step consumes its part from the front of the string, so the order DB,
            // area, width, offset must be kept.
            if (!TryParseDbAddress(ref address, out var dbNumber))
            {
                return returnAddress;
            }

            if (!TryParseArea(ref address, out var area, out var isPeripheral))
            {
                return returnAddress;
            }

            // Peripheral access is accepted only for inputs and outputs.
            if (isPeripheral && area != ObjectModel.Model.Area.Input && area != ObjectModel.Model.Area.Output)
            {
                return returnAddress;
            }

            long width;
            // Timers and counters take no width letter and are always 16 bits wide.
            if (area == ObjectModel.Model.Area.Timer || area == ObjectModel.Model.Area.Counter)
            {
                width = 16;
            }
            else
            {
                if (!TryParseWidth(ref address, out width))
                {
                    return returnAddress;
                }
            }

            // Width 1 (no suffix or X) needs a bit number after '.', and any wider access must not
            // have one.
            if (!TryParseOffset(address, width == 1, out long offset))
            {
                return returnAddress;
            }

            if (!IsInSupportedRange(area, width, offset))
            {
                return returnAddress;
            }

            // If no tag is found, the tag string stays empty while the address is still valid.
            TagInstance tag = Tags.FindTagByAddress(new ControllerArea(area, dbNumber, string.Empty), offset, width);
            string tagString = string.Empty;
            if (tag != null)
            {
                tagString = tag.GetFullName();
            }

            return new ConcreteAddress(new Address(area, offset, width, isPeripheral, dbNumber, DataBlockArea.Classic), userInput, true, tagString, true);
        }

        private bool IsInSupportedRange(ObjectModel.Model.Area area, long width, long bitOffset)
        {
            return true;
        }

        /// <summary>
        /// Trys to parse the datablock number in the address string. This also removes the parsed data from the string.
        /// </summary>
        /// <param name="address">The address string which comes from the user.</param>
        /// <param name="dbNumber">The datablock as a string.</param>
        /// <returns>True Max Boundary</returns>
        private static bool TryParseDbAddress(ref string address, out long dbNumber)
        {
            // -1 means no data block; ConcreteAddress treats 0 or negative as none chosen.
            const long InvalidDbNumberValue = -1;
            dbNumber = InvalidDbNumberValue;

            // Input without a DB prefix is not an error; the string is left unchanged for area
            // parsing.
            if (!address.StartsWith("DB", StringComparison.OrdinalIgnoreCase))
            {
                // no DB in string
                return true;
            }

            address = address.Remove(0, 2);

            // Collect the leading digits. Example: "DB12.DBW4" yields "12" and leaves ".DBW4".
            var aggregatedDigits = address
                .TakeWhile(char.IsDigit)
                .Aggregate(string.Empty, (l, r) => l + r);

            if (aggregatedDigits.Length == 0)
            {
                return false;
            }

            address = address.Remove(0, aggregatedDigits.Length);

            // A digit run too large for long is rejected as an invalid address.
            if (!long.TryParse(aggregatedDigits, NumberStyles.None, CultureInfo.InvariantCulture, out dbNumber))
            {
                return false;
            }

            // no . in string
            if (!address.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            address = address.Remove(0, 1);

            return true;
        }

        /// <summary>
        /// Trys to parse the width of the address.
        /// </summary>
        /// <param name="address">The address without DB or Area-Type parts.</param>
        /// <param name="width">The result of the attempt.</param>
        /// <returns>True size</returns>
        private static bool TryParseWidth(ref string address, out long width)
        {
            width = 1;
            var widthString = string.Empty;
            // An empty rest means the input gave no offset.
            if (address.Length == 0)
            {
                return false;
            }

            // Only a leading non-digit is taken as the width letter, and an unknown letter fails
            // in TryGetWidth. Example: "W4" gives 16 and leaves "4"; "3.1" gives 1 and leaves
            // "3.1".
            if (!char.IsDigit(address[0]))
            {
                widthString = address.Substring(0, 1);
            }

            address = address.Substring(widthString.Length);

            return TryGetWidth(widthString, out width);
        }

        /// <summary>
        /// Tries the get width.
        /// </summary>
        /// <param name="widthString">The width string.</param>
        /// <param name="width">The width.</param>
        /// <returns>True</returns>
        private static bool TryGetWidth([NotNull] string widthString, out long width)
        {
            width = 1;
            if (!WidthLookup.ContainsKey(widthString))
            {
                return false;
            }

            width = WidthLookup[widthString];

            return true;
        }

        /// <summary>
        /// Tries to parse the offset of the address.
        /// </summary>
        /// <param name="offsetString">The address without DB, Area or Width.</param>
        /// <param name="isBitAddress">if set to <c>true</c> [is bit address].</param>
        /// <param name="offset">The result of the attempt.</param>
        /// <returns>True valid parsing</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Invalid user input is not an exceptional case.")]
        private static bool TryParseOffset(string offsetString, bool isBitAddress, out long offset)
        {
            offset = 0;
            // An empty string splits into one empty part, which fails conversion below and returns
            // false.
            var addresses = offsetString.Split(new[] { '.' });

            // The string has no offset.
            if (addresses.Length == 0)
            {
                return false;
            }

            // A byte/word/dword address has no offset after a '.' but '.' is used to indicate
            // a region that is too small / has incompatible data
            if (!isBitAddress && addresses.Length > 1)
            {
                return false;
            }

            // A bit adress must have an offset after '.'
            if (isBitAddress && addresses.Length < 2)
            {
                return false;
            }

            var byteString = addresses[0];
            // Without a '.' part the bit number is 0.
            var bitString = addresses.Length > 1 ? addresses[1] : "0";

            try
            {
                // Byte number times 8 plus bit. Example: "10.3" gives 83, and "4" for a word gives
                // 32. Negative, non-numeric or too large values throw and are reported as false.
                offset = Convert.ToUInt32(byteString, CultureInfo.InvariantCulture) * 8;

                var bit = Convert.ToUInt32(bitString, CultureInfo.InvariantCulture);

                // Bit numbers run from 0 to 7.
                if (bit > 7)
                {
                    return false;
                }

                offset += bit;
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
