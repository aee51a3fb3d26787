/*
 * Turns text typed into a logical address cell into a LaddrAutoCompleteSolution. The leading
 * number, either decimal or with a 16# prefix, is parsed and narrowed to ushort. It is then looked
 * up in the hardware module registry to attach a module name. Converting back to text uses the
 * value's own ToString.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.TypeConverters
{
    internal class LaddrConverter : TypeConverter
    {
        private readonly HardwareObjects ModuleRegistry;

        private readonly IntegerConverter<uint> DecConverter = IntegerConverterCreator.UintConverter(NumberFormat.Decimal, 0);
        private readonly IntegerConverter<uint> HexConverter = IntegerConverterCreator.UintConverter(NumberFormat.Hexadecimal, 4);

        public LaddrConverter(HardwareObjects moduleRegistry)
        {
            ModuleRegistry = moduleRegistry;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => 
            sourceType == typeof(string) || sourceType == typeof(MultiLanguageString);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
            destinationType == typeof(string) || destinationType == typeof(MultiLanguageString);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue = value?.ToString();
            // Blank input still produces a solution object, created as invalid, rather than null.
            if (string.IsNullOrWhiteSpace(stringValue))
                return LaddrAutoCompleteSolution.CreateInvalid();

            // Only the text before the first space is parsed, so anything after that space, such
            // as a trailing name, is ignored.
            var trimmedValue = stringValue.Split(' ').First();

            object parsedValue = trimmedValue.StartsWith("16#") 
                ? HexConverter.ConvertFrom(trimmedValue) 
                : DecConverter.ConvertFrom(trimmedValue);
            ushort convertedValue;
            try
            {
                // Narrowing to ushort throws for values above 65535, such as 70000. The catch then
                // returns an invalid solution that carries the entered text.
                convertedValue = Convert.ToUInt16(parsedValue);
            }
            catch (Exception)
            {
                return LaddrAutoCompleteSolution.CreateInvalid(trimmedValue);
            }

            HardwareObject moduleWithLaddr = ModuleRegistry.Find(convertedValue);
            // The module name is null when no module has this address, but the solution is still
            // built.
            return new LaddrAutoCompleteSolution(convertedValue, moduleWithLaddr?.Name, true);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(LaddrAutoCompleteSolution))
                return ConvertFrom(context, culture, value);

            if (destinationType == typeof(string) || destinationType == typeof(MultiLanguageString))
            {
                if (value == null)
                    return null;

                // Text output is the value's ToString, so the value's type decides how it is
                // displayed.
                return value.ToString();
            }

            throw new InvalidOperationException("Unsupported destinationType: " + destinationType.FullName);
        }
    }
}
