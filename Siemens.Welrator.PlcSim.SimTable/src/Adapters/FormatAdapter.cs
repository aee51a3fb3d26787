/*
 * Keeps a row's slider limits in line with its display format: when a format value is applied
 * without an undo command, the base class stores it first, then the default minimum and maximum of
 * the row's slider are reset from the bit width of the row's address.
 */
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.Adapters.Common;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    public class FormatAdapter : FormatAdapterBase
    {
        public FormatAdapter(ObjectFrameTransaction inTransaction, UndoDescription undoDescription,
            RowIdentityTagOrAddress rowName, FormatPropertyName propName)
            : base(inTransaction, undoDescription, rowName, propName)
        { }

        /// <summary>
        /// Looks up the adapter registered under the format adapter key for the given core object.
        /// </summary>
        public static FormatAdapter GetBl(ICoreObject coreObject)
        {
            return coreObject.GetBl<FormatAdapter>("PlcSim.SimTable.Adapter.Format");
        }

        public override void SetValueWithoutCommand(object value)
        {
            // The base applies the format first, so the slider defaults below are computed against
            // the row as it stands after the change.
            base.SetValueWithoutCommand(value);
            IFormattableRow row = CoreObject.GetAttributes<IFormattableRow>();
            long length = row.CoreObject.GetAttributes<IAddress>().BitWidth;
            SliderUtil.SetDefaultMinMax(CoreObject, length, row);
        }
    }
}
