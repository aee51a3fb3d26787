/*
 * Lets property grids and bindings convert between text and IAddress for the address column. Text
 * is parsed by AddressAndTagParser, which is told to expect an address. An IAddress is printed by
 * AddressToStringConverter in the mnemonic currently set in the project's address service, and
 * that service is looked up again on every conversion.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.VariableService
{
    [UsedImplicitly]
    public class AddressTypeConverter : TypeConverter
    {
        private readonly AddressAndTagParser AddressAndTagParser;
        private readonly AddressToStringConverter AddressConverter;
        private readonly CurrentProject Project;
        /// <summary>
        /// Fetched from the project context on each access rather than stored, so a mnemonic change
        /// takes effect on the next ConvertTo.
        /// </summary>
        private IAddressService AddressService => this.Project.GetDlcFromProjectContext<IAddressService>("Siemens.Automation.DomainServices.AddressService");

        public AddressTypeConverter(AddressToStringConverter addressConverter, AddressAndTagParser addressAndTagParser, CurrentProject project)
        {
            this.RegisterSingleton();
            this.AddressConverter = addressConverter;
            this.AddressAndTagParser = addressAndTagParser;
            this.Project = project;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only string is advertised here, although ConvertTo also accepts IAddress as a
            // destination.
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // An IAddress passes through unchanged, so ConvertTo with an IAddress destination
            // works whether it is given text or an address.
            if (value is IAddress)
            {
                return value;
            }

            // Any value that is neither a string nor an IAddress throws InvalidCastException at
            // this cast.
            string input = (string) value;
            return this.AddressAndTagParser.GetAddress(input, AddressAndTagParser.ExpectedInputType.Address);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // A value that isn't an IAddress makes GetString throw on its cast, while null
                // comes back as null.
                return this.AddressConverter.GetString(value, this.AddressService.CurrentMnemonic);
            }

            if (destinationType == typeof(IAddress))
            {
                return this.ConvertFrom(context, culture, value);
            }

            throw new ArgumentException("destinationType not supported");
        }
    }
}
