/*
 * Extension helpers for the event table: they read and rewrite event rows stored as serialized
 * protobuf blobs on core objects, work out the next free row position and channel number, and map
 * a grid selection to its event or channel rows. DeserializeRow is the base that the position
 * helpers and UpdateEvent build on, and the deleter, clipboard and trigger code in this folder
 * read rows through it too.
 */
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic
{
    internal static class EventExtensions
    {
        /// <summary>
        /// Reads the position by deserializing the whole stored row each time it is called.
        /// </summary>
        public static int GetEventRowPosition(this ICoreObject eventCoreObject)
        {
            return eventCoreObject.GetAttributes<IEventData>().DeserializeRow().Position;
        }

        /// <summary>
        /// Gives the position after the highest one among the table's linked events, not the row
        /// count: positions 0, 1 and 4 give 5, and a table with no events gives 0.
        /// </summary>
        public static int GetNextEventRowPosition(this ICoreObject eventTableCoreObject)
        {
            using var linkedObjects = eventTableCoreObject.GetLinkedObjects(BL.ObjectModel.Model.EventTable.Events);
            var eventRows           = linkedObjects.OfType<ICoreObject>()
                                                   .Select(co => co.GetAttributes<IEventData>().DeserializeRow()).ToArray();
            if (!eventRows.Any())
            {
                return 0;
            }

            int maxPosition = eventRows.Max(e => e.Position);

            // Saturates at int.MaxValue instead of wrapping to a negative value.
            return maxPosition == int.MaxValue ? maxPosition : maxPosition + 1;
        }

        public static EventRow DeserializeRow(this IEventData eventData)
        {
            return EventRow.Parser.ParseFrom(eventData.SerializedEvent.GetStream());
        }

        /// <summary>
        /// The callback edits a deserialized copy, so a change only persists because the edited row
        /// is serialized into a new blob and assigned back.
        /// </summary>
        public static void UpdateEvent(this IEventData eventData, System.Action<EventRow> update)
        {
            var eventRow = eventData.DeserializeRow();
            update(eventRow);
            eventData.SerializedEvent = new CoreBlob(eventRow.ToByteArray());
        }

        /// <summary>
        /// Same rule as the row position: channels 0 and 3 give 4, no channels give 0, and
        /// uint.MaxValue is returned unchanged.
        /// </summary>
        public static uint GetNextChannelNumber(this ICollection<ChannelEvent> channels)
        {
            if (!channels.Any())
                return 0;

            uint maxChannelNumber = channels.Max(c => c.ChannelNumber);

            return maxChannelNumber == uint.MaxValue ? maxChannelNumber : maxChannelNumber + 1;
        }

        public static int GetNextPosition(this ICollection<ChannelEvent> channels)
        {
            if (!channels.Any())
                return 0;

            return channels.Max(c => c.Position) + 1;
        }

        /// <summary>
        /// Maps each selected non-channel row to its event row ancestor and drops nulls; Distinct
        /// makes several selected rows under one event yield that event once.
        /// </summary>
        public static IEnumerable<EventGridRow> GetSelectedEventRows(this PlcSimGrid plcSimGrid)
        {
            return plcSimGrid.GetSelectedRows()
                 .Where(row => !row.IsChannelRow())
                 .Select(row => row.GetAncestorOfType<EventGridRow>())
                 .Where(row => row != null)
                 .Distinct();
        }

        public static IEnumerable<ChannelParameterRow> GetSelectedChannelRows(this PlcSimGrid plcSimGrid)
        {
            return plcSimGrid.GetSelectedRows()
                .Where(row => row.IsChannelRow())
                .Select(row => row.GetAncestorOfType<ChannelParameterRow>())
                .Where(row => row != null)
                .Distinct();
        }

        /// <summary>
        /// Checks ancestors directly instead of using IsChannelRow, so any selected row that sits
        /// under a channel parameter row counts.
        /// </summary>
        public static bool IsChannelRowSelected(this PlcSimGrid plcSimGrid)
        {
            return plcSimGrid.GetSelectedRows().Any(r => r.GetAncestorOfType<ChannelParameterRow>() != null);
        }
    }
}
