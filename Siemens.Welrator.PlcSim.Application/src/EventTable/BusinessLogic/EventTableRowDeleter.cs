/*
 * Deletes one event from an event table and then renumbers the remaining events so their positions
 * run 0 to n-1 in their existing order.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic
{
    internal class EventTableRowDeleter
    {
        private readonly ICoreObject EventTableCoreObject;

        public EventTableRowDeleter(ICoreObject eventTableCoreObject)
        {
            EventTableCoreObject = eventTableCoreObject;
        }

        public void DeleteRow(ICoreObject row)
        {
            row.Delete();
            using var eventRows = EventTableCoreObject.GetLinkedObjects(BL.ObjectModel.Model.EventTable.Events);

            // Sorting by the stored position keeps the relative order: positions 0, 1 and 3 left
            // after deleting 2 are walked in that order.
            var orderedEventCoreObjects = eventRows.OfType<ICoreObject>()
                .OrderBy(co => co.GetEventRowPosition())
                .ToArray();

            for (int i = 0; i < orderedEventCoreObjects.Length; i++)
            {
                // Only rows whose position differs from their index are rewritten, so in the
                // example only the last one changes, from 3 to 2.
                if (orderedEventCoreObjects[i].GetEventRowPosition() != i)
                {
                    int newIndex          = i;
                    orderedEventCoreObjects[i].GetAttributes<IEventData>()
                        .UpdateEvent(e => e.Position = newIndex);
                }
            }
        }
    }
}
