/*
 * Lets the event table edit the LaddrComment text of a DiagnosticErrorInterrupt. The base receives
 * the property name and data access, and Value reads and writes the model field directly.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagDiagnosticErrorInterruptLaddrCommentAdapter : EventAdapterBase<DiagnosticErrorInterrupt, string>
    {
        public DiagDiagnosticErrorInterruptLaddrCommentAdapter(DiagnosticErrorInterrupt model, IEventDataAccess dataAccess) : base(model, nameof(DiagnosticErrorInterrupt.LaddrComment), dataAccess)
        {
        }

        protected override string Value
        {
            get => Model.LaddrComment;
            set => Model.LaddrComment = value;
        }
    }
}
