/*
 * Builds the parameter rows shown under two event kinds: rack or station fault, and pull or plug.
 * Each class builds two EventParameterRows in its constructor. One is a string row for the logical
 * address, and the other is an enum row for the fault type or the pull/plug action. Each row is
 * bound to a value adapter and a comment adapter over the same model and data access, and uses the
 * core clipboard service. Parameters is set once at construction, and Dispose disposes each row
 * that implements IDisposable.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    /// <summary>
    /// Parameter rows for a rack or station fault event: logical address and fault type.
    /// </summary>
    class RackOrStationFaultParameters: IEventParameters
    {
        private readonly RackOrStationFaultEvent Model;
        private readonly IEventDataAccess DataAccess;
        private readonly IGridRow Parent;

        public RackOrStationFaultParameters(RackOrStationFaultEvent model, IEventDataAccess dataAccess, IGridRow parent)
        {
            Model = model;
            DataAccess = dataAccess;
            Parent = parent;
            Parameters = CreateParameters();
        }

        public IGridRow[] Parameters { get; }

        private IGridRow[] CreateParameters() 
        {
            // Fetched once and shared by both rows.
            var clipboardSource = (IClipboardSource)DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource));
            
            var laddrName = MultiLanguage.Load(() => Resources.LaddrParameterName).ToString();
            // The row id, label and parent fix where the row sits; the adapters read and write the
            // model through DataAccess.
            var laddrRow = EventParameterRow.GetBuilder("EventTable.RackOrStationFaultEvent.LaddrRow", laddrName, Parent)
                .WithStringParameter(new RackOrStationFaultLaddrAdapter(Model, DataAccess))
                .WithCommentAdapter(new RackOrStationFaultLaddrCommentAdapter(Model, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            var eventTypeName = MultiLanguage.Load(() => Resources.FaultTypeParameterName).ToString();
            // Enum row whose choices come from the fault type adapter, with its own comment
            // adapter.
            var eventTypeRow = EventParameterRow.GetBuilder("EventTable.RackOrStationFaultEvent.FaultTypeRow", eventTypeName, Parent)
                .WithEnumParameter(new RackOrStationFaultFaultTypeAdapter(Model, DataAccess))
                .WithCommentAdapter(new RackOrStationFaultFaultTypeCommentAdapter(Model, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            // Array order is the order in which the rows are exposed.
            return new IGridRow[] { laddrRow, eventTypeRow };
        }

        /// <summary>
        /// Only rows that implement IDisposable are disposed; others are skipped.
        /// </summary>
        public void Dispose()
        {
            foreach (var parameter in Parameters)
            {
                (parameter as IDisposable)?.Dispose();
            }
        }
    }

    /// <summary>
    /// Parameter rows for a pull or plug event: logical address and action.
    /// </summary>
    class PullOrPlugParameters: IEventParameters
    {
        private readonly PullOrPlugEvent Model;
        private readonly IEventDataAccess DataAccess;
        private readonly IGridRow Parent;

        public PullOrPlugParameters(PullOrPlugEvent model, IEventDataAccess dataAccess, IGridRow parent)
        {
            Model = model;
            DataAccess = dataAccess;
            Parent = parent;
            Parameters = CreateParameters();
        }

        public IGridRow[] Parameters { get; }

        private IGridRow[] CreateParameters()
        {
            // Fetched once and shared by both rows.
            var clipboardSource = (IClipboardSource)DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource));

            var laddrName = MultiLanguage.Load(() => Resources.LaddrParameterName);
            var laddrRow = EventParameterRow.GetBuilder("EventTable.PullOrPlugEvent.LaddrRow", laddrName, Parent)
                .WithStringParameter(new PullOrPlugLaddrAdapter(Model, DataAccess))
                .WithCommentAdapter(new PullOrPlugLaddrCommentAdapter(Model, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            var eventTypeName = MultiLanguage.Load(() => Resources.EventTypeParameterName).ToString();
            // Enum row bound to the pull or plug action through its adapter, labelled with the
            // event type name.
            var eventTypeRow = EventParameterRow.GetBuilder("EventTable.PullOrPlugEvent.EventTypeRow", eventTypeName, Parent)
                .WithEnumParameter(new PullOrPlugActionAdapter(Model, DataAccess))
                .WithCommentAdapter(new PullOrPlugActionCommentAdapter(Model, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            return new IGridRow[] { laddrRow, eventTypeRow };
        }

        /// <summary>
        /// Disposes each row that implements IDisposable and skips the rest.
        /// </summary>
        public void Dispose()
        {
            foreach (var parameter in Parameters)
            {
                (parameter as IDisposable)?.Dispose();
            }
        }
    }
}
