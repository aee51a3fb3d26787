/*
 * Converts between text and IAddress for the tag-name column. Parsing hands the text to
 * AddressAndTagParser, which is told to expect a tag name. Printing accepts a string, an IAddress
 * or an uploaded TagInstance; a TagInstance is first turned into an IAddress that carries its full
 * name as a valid tag. The printed text is the tag name, with :P for peripheral access, or a
 * placeholder when the row has only an address.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common.Annotations;
using TagInstance = Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload.TagInstance;

namespace Siemens.Welrator.PlcSim.VariableService
{
    [UsedImplicitly]
    public class TagTypeConverter : TypeConverter
    {
        private readonly AddressAndTagParser AddressAndTagParser;

        public TagTypeConverter(AddressAndTagParser addressAndTagParser)
        {
            this.AddressAndTagParser = addressAndTagParser;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is IAddress)
            {
                return value;
            }

            // A value that is neither a string nor an IAddress throws InvalidCastException at this
            // cast.
            string input = (string) value;
            return this.AddressAndTagParser.GetAddress(input, AddressAndTagParser.ExpectedInputType.TagName);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return this.GetTagNameString(value);
            }

            if (destinationType == typeof(IAddress))
            {
                return this.ConvertFrom(context, culture, value);
            }

            throw new ArgumentException("destinationType not supported");
        }

        private string GetTagNameString(object value)
        {
            // A string is returned as it is, without being parsed.
            if (value is string)
            {
                return (string) value;
            }

            IAddress address = value as IAddress;
            if (address == null)
            {
                TagInstance tagInstance = value as TagInstance;
                if (tagInstance != null)
                {
                    // The new address is marked as having a valid tag, so it reaches the tag-name
                    // output below.
                    address = tagInstance.Address.CreateIAddress();
                    address.Tag = tagInstance.GetFullName();
                    address.TagIsValid = true;
                }
            }

            if (address == null)
            {
                return null;
            }

            // An invalid tag is shown as the raw text that was entered.
            if (!address.TagIsValid)
            {
                return address.Tag;
            }

            // Reached only when TagIsValid is set; a valid address with an empty tag prints the
            // spaced-dash placeholder instead of nothing.
            if (address.AddressIsValid && address.Tag.Length == 0)
            {
                return "- - - -";
            }

            // AddressUserInput must not be null here, because its Length is read.
            if (address.AddressUserInput.Length == 0 && address.Tag.Length == 0)
            {
                return "";
            }

            string isPeripheralString = "";
            if (address.IsPeripheral)
            {
                isPeripheralString = ":P";
            }

            // Example: tag Motor1 on a peripheral address prints Motor1:P.
            return address.Tag + isPeripheralString;
        }
    }
}
