/*
 * Edits Laddr of a DiagnosticErrorInterrupt through LaddrAdapterBase. That base takes the raw
 * unsigned value through the Laddr property instead of Value.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagnosticErrorInterruptLaddrAdapter : LaddrAdapterBase<DiagnosticErrorInterrupt>
    {
        public DiagnosticErrorInterruptLaddrAdapter(DiagnosticErrorInterrupt model, IEventDataAccess dataAccess) : base(model, nameof(DiagnosticErrorInterrupt.Laddr), dataAccess)
        {
        }

        /// <summary>
        /// Picks the DiagnosticErrorInterrupt out of an EventRow and delegates to the model
        /// constructor.
        /// </summary>
        public DiagnosticErrorInterruptLaddrAdapter(EventRow eventRow, IEventDataAccess dataAccess) : this(eventRow.DiagnosticErrorInterrupt, dataAccess)
        {
        }

        protected override uint Laddr
        {
            get => Model.Laddr;
            set => Model.Laddr = value;
        }
    }
}
