/*
 * Builds the parameter rows shown under a diagnostic error interrupt event: a logical address row
 * edited as a string, a module state row and a channel list row. The rows are created once in the
 * constructor and exposed through Parameters. All three are attached to the given parent row
 * rather than to this object. Dispose releases each of those rows that implements IDisposable.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal class DiagnosticErrorInterruptParameters : IEventParameters
    {
        private readonly DiagnosticErrorInterrupt Model;
        private readonly IEventDataAccess DataAccess;
        private readonly EventPresentationFactory EventFactory;
        private readonly IGridRow Parent;
        private readonly PlcSimGrid PlcSimGrid;

        public DiagnosticErrorInterruptParameters(DiagnosticErrorInterrupt model, IEventDataAccess dataAccess, EventPresentationFactory eventFactory, PlcSimGrid plcSimGrid, IGridRow parent)
        {
            Model = model;
            DataAccess = dataAccess;
            EventFactory = eventFactory;
            Parent = parent;
            PlcSimGrid = plcSimGrid;
            // CreateParameters reads every other field, so it must run after they are assigned.
            Parameters = CreateParameters();
        }

        public IGridRow[] Parameters { get; }


        private IGridRow[] CreateParameters()
        {
            // The clipboard service is attached only to the logical address row built here; the
            // other two rows receive the data access and can take what they need from it.
            var clipboardSource = (IClipboardSource)DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource));

            var laddrName = MultiLanguage.Load(() => Resources.LaddrParameterName).ToString();
            var laddrRow = EventParameterRow.GetBuilder("EventTable.DiagnosticErrorInterrupt.LaddrRow", laddrName, Parent)
                .WithStringParameter(new DiagnosticErrorInterruptLaddrAdapter(Model, DataAccess))
                .WithCommentAdapter(new DiagDiagnosticErrorInterruptLaddrCommentAdapter(Model, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            var moduleStateRow = new ModuleStateParameterRow(Model, DataAccess, Parent);

            // Only the channel list row receives the event factory and the grid.
            var channelsRow = new ChannelListParameterRow(Model, DataAccess, EventFactory, PlcSimGrid, Parent);

            return new IGridRow[] { laddrRow, moduleStateRow, channelsRow };
        }

        public void Dispose()
        {
            // OfType skips rows that do not implement IDisposable, so only the disposable ones are
            // released.
            foreach (var disposable in Parameters.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
        }
    }
}
