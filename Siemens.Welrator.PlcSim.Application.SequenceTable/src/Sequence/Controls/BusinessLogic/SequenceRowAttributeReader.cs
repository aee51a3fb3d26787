/*
 * Reads a sequence grid row's Name, Address and Format attributes and turns each into display text
 * through a type converter. Each property reads the attribute and resolves its converter again on
 * every access, so nothing is cached between calls. GetTagAddress returns the address attributes
 * of the row's core object directly.
 */
using System.ComponentModel;

using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic
{
    public class SequenceRowAttributeReader
    {
        private readonly SequenceGridRow Row;

        public SequenceRowAttributeReader(SequenceGridRow row)
        {
            Row = row;
        }

        /// <summary>
        /// Resolved from the container on each use rather than stored in a field.
        /// </summary>
        private TagTypeConverter TagTypeConverter => Ioc.Resolve<TagTypeConverter>();

        private TypeConverter FormatTypeConverter => Row.CoreObject.GetBl<TypeConverter>("PlcSim.Sequence.TypeConverters.Format");

        private string TagName()
        {
            var tagNameAttribute = Row.GetAttribute("Name");

            // The Name attribute is passed on as an IAddress; if it is not one, the converter
            // receives null.
            var tagName = TagTypeConverter.ConvertTo(null,
                null,
                tagNameAttribute as IAddress,
                typeof(string)) as string;

            return tagName;
        }

        private string TagAddress()
        {
            var tagAddressAttribute = Row.GetAttribute("Address");

            var tagAddress = Ioc.Resolve<AddressTypeConverter>().ConvertTo(null,
                null,
                tagAddressAttribute as IAddress,
                typeof(string)) as string;

            return tagAddress;
        }

        private string TagDataType()
        {
            var tagFormatAttribute = Row.GetAttribute("Format");

            var tagDataType = FormatTypeConverter.ConvertTo(null,
                null,
                tagFormatAttribute,
                typeof(string)) as string;

            return tagDataType;
        }

        public IAddress GetTagAddress()
        {
            // A missing row or core object yields null rather than an exception.
            if (Row == null)
            {
                return null;
            }

            if (Row.CoreObject == null)
            {
                return null;
            }
            return Row.CoreObject.GetAttributes<IAddress>();
        }

        public string Name => TagName();

        public string Address => TagAddress();

        public string Format => TagDataType();
    }
}
