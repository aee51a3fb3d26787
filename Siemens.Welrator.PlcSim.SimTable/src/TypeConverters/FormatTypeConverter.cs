/*
 * Supplies the format choices offered for a core object by asking the Ioc-resolved FormatSupport
 * which formats fit the object's default format and bit width.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Tags;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.TypeConverters;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class FormatTypeConverter : FormatTypeConverterBase, IBusinessLogicObject
    {
        /// <summary>
        /// Must be set before the standard values are requested, since both attribute lookups read
        /// it.
        /// </summary>
        public ICoreObject CoreObject { get; set; }

        protected override Dictionary<Format, MultiLanguageString> GetFormatStandardValues(ITypeDescriptorContext context)
        {
            var format = Ioc.Resolve<FormatSupport>();
            var formattableRow = CoreObject.GetAttributes<IFormattableRow>();
            var dataRow = CoreObject.GetAttributes<IAddress>();
            // The attribute's bit width is cast to int to build the BitWidth.
            return format.GetSupportedFormatsFor(formattableRow.DefaultFormat, new BitWidth((int) dataRow.BitWidth));
        }
    }
}
