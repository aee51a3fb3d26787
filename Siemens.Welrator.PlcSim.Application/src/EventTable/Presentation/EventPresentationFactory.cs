/*
 * Builds the presentation objects for the event grid. CreateEventRow wraps an event core object in
 * a grid row, with data access, clipboard support and a cell adapter taken from the grid's view
 * data. CreateEventContainer picks the parameter object that matches the event's kind.
 * CreateChannel gives a new channel the lowest free id. Grid must be assigned before rows or
 * diagnostic-interrupt containers are created, because both read it.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    class EventPresentationFactory
    {
        private readonly ObjectFrameTransaction InTransaction;
        private readonly TriggerResults TriggerResults;

        public EventPresentationFactory(ObjectFrameTransaction inTransaction, TriggerResults triggerResults)
        {
            InTransaction = inTransaction;
            TriggerResults = triggerResults;
        }

        /// <summary>
        /// Assigned by the EventTable constructor. CreateEventRow reads Grid.ViewData, so creating
        /// a row before this is set fails.
        /// </summary>
        public PlcSimGrid Grid { private get; set; }

        public EventGridRow CreateEventRow(ICoreObject eventCoreObject)
        {
            var dataAccess = new EventDataAccess(eventCoreObject, InTransaction);
            var clipboardSource = (IClipboardSource) eventCoreObject.GetCoreService(typeof(IClipboardSource));
            var cellAdapter = new ParameterCellAdapter(Grid.ViewData.GetService<IRowHierarchyStateChangeEvents>(),Grid.ViewData);
            return new EventGridRow(dataAccess, this, TriggerResults, clipboardSource, cellAdapter);
        }

        public IEventParameters CreateEventContainer(IEventDataAccess dataAccess, IGridRow parent)
        {
            // Only the four event kinds below have parameter objects. Any other case, including an
            // unset oneof, yields null, so callers must handle a missing container.
            switch (dataAccess.EventRow.EventCase)
            {
                case EventRow.EventOneofCase.PullOrPlugEvent:
                    return new PullOrPlugParameters(dataAccess.EventRow.PullOrPlugEvent, dataAccess, parent);

                case EventRow.EventOneofCase.RackOrStationFaultEvent:
                    return new RackOrStationFaultParameters(dataAccess.EventRow.RackOrStationFaultEvent, dataAccess, parent);

                case EventRow.EventOneofCase.HardwareInterrupt:
                    return new HardwareInterruptParameters(dataAccess.EventRow.HardwareInterrupt, dataAccess, parent);

                case EventRow.EventOneofCase.DiagnosticErrorInterrupt:
                    // Only the diagnostic interrupt parameters receive the factory and the grid,
                    // so they can build their own child rows.
                    return new DiagnosticErrorInterruptParameters(dataAccess.EventRow.DiagnosticErrorInterrupt, dataAccess, this, Grid, parent);

                default:
                    return null;
            }
        }

        public ChannelEvent CreateChannel(int position, uint channelNumber, ICollection<ChannelEvent> channels)
        {
            const int MaxChannelCount = 16;
            // A full set of 16 channels yields null instead of a channel, so callers must treat
            // null as "no more channels".
            if (channels.Count >= MaxChannelCount)
            {
                return null;
            }

            // Ids are sorted so FindMinGapInIds can read the smallest value and take Last() as the
            // largest.
            var ids = channels.Select(c => c.Id).OrderBy(id=>id).ToArray();
            return new ChannelEvent
            {
                Id = FindMinGapInIds(ids),
                Position = position,
                ChannelNumber = channelNumber,
            };
        }

        /// <summary>
        /// Returns the lowest missing id between the smallest and largest existing ids, or one past
        /// the largest. With no ids it returns 0. Ids below the smallest are never reused: for
        /// {2,3,5} the range is 2..4, Except leaves {4}, so 4 is returned; for {2,3,4} nothing is
        /// missing, so 5 is returned.
        /// </summary>
        private int FindMinGapInIds(ICollection<int> orderedIds)
        {
            if(orderedIds.Count == 0)
            {
                return 0;
            }
            // The range spans as many values as there are ids, starting at the minimum, so it
            // covers exactly the values a gap-free list would hold.
            var continuousIdRange = Enumerable.Range(orderedIds.Min(), orderedIds.Count);
            var gapIds = continuousIdRange.Except(orderedIds).ToArray(); 
            if (gapIds.Any())
            {
                return gapIds.First();
            }

            return orderedIds.Last() + 1;
        }
    }
}
