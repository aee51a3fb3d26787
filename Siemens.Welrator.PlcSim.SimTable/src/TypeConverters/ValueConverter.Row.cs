using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    internal partial class ValueConverter
    {
        /// <summary>
        /// The selected format and the bit width of the row the value belongs to: the row is the context's instance,
        /// or the core object of the property adapter the context names. False when there is no such row.
        /// </summary>
        private static bool GetFormatAndBitWidth(ITypeDescriptorContext context, out Format format, out long bitWidth)
        {
            var row = context?.Instance as ICoreObject
                ?? (context?.Instance as IBusinessLogicObject)?.CoreObject
                ?? ((context as IPETypeDescriptorContext)?.PropertyAdapter as IBusinessLogicObject)?.CoreObject;
            var formattable = row.GetAttributes<IFormattableRow>();
            var address = row.GetAttributes<IAddress>();
            format = formattable?.FormatSelection ?? default(Format);
            bitWidth = address?.BitWidth ?? 0;
            return formattable != null && address != null;
        }
    }
}
