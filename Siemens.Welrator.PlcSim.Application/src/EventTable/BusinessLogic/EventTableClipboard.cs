/*
 * Copies and pastes event table rows through the platform clipboard service. Copy hands the
 * selected event grid rows to the common copy service; paste reads core objects back through the
 * independent formatter, resolves a target row from the command, the selection or the first row,
 * and inserts deserialized copies of the events just after it. When the clipboard holds a cut, the
 * source events are then deleted from their parent table and the clipboard is cleared, and the
 * deleter renumbers the remaining positions.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.ComponentModel;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic
{
    internal class EventTableClipboard
    {
        readonly Presentation.EventTable EventTable;
        readonly IWorkingContext     WorkingContext;

        public EventTableClipboard(IWorkingContext workingContext, Presentation.EventTable eventTable)
        {
            this.WorkingContext = workingContext;
            this.EventTable = eventTable;
        }

        /// <summary>
        /// Both the non-empty event selection and the common copy service's own check must hold.
        /// </summary>
        public bool CanCopy(ICommand command)
        {
            using (IClipboardUtility clipboardUtility = ClipboardUtility.CreateSourceSiteUtility(WorkingContext))
            {
                bool hasSelectedRows = EventTable.GetSelectedEventRows().Any();

                var commonCopy = clipboardUtility.GetService<ICommonCopy>();
                return hasSelectedRows && commonCopy.CanCopy(command);
            }
        }

        /// <summary>
        /// Only the selected event rows, not channel rows, become command objects.
        /// </summary>
        public CommandResult Copy(ICommand command)
        {
            using (IClipboardUtility sourceClipboardUtility = ClipboardUtility.CreateSourceSiteUtility(WorkingContext))
            {
                var commonCopy = sourceClipboardUtility.GetService<ICommonCopy>();
                if (!commonCopy.CanCopy(command))
                {
                    return new CommandResult(CommandReturnCodes.Failed);
                }

                foreach (EventGridRow selectedEventRow in EventTable.GetSelectedEventRows())
                {
                    command.CommandObjects.Add(selectedEventRow);
                }

                // Short-circuits, so CopyToClipboard is never called when AddObjects fails, and
                // either failure reports Failed.
                if (commonCopy.AddObjects(command) && commonCopy.CopyToClipboard())
                {
                    return new CommandResult(CommandReturnCodes.Success);
                }

                return new CommandResult(CommandReturnCodes.Failed);
            }
        }

        /// <summary>
        /// A null list, which happens when no usable formatter is found, counts as nothing to
        /// paste; otherwise at least one real object must be a core object.
        /// </summary>
        public bool CanPaste()
        {
            using (IClipboardUtility destinationSiteUtility = ClipboardUtility.CreateDestinationSiteUtility(WorkingContext))
            {
                ITargetClipboardObjectList enumerable = GetObjectsOnClipboard(destinationSiteUtility.FormatterCache);

                if (enumerable is null)
                    return false;

                return enumerable.Select(obj => obj.RealObject).OfType<ICoreObject>().Any();
            }
        }

        public bool Paste(ICommand command)
        {
            using (IClipboardUtility destinationSiteUtility = ClipboardUtility.CreateDestinationSiteUtility(WorkingContext))
            {
                ITargetClipboardObjectList enumerable = GetObjectsOnClipboard(destinationSiteUtility.FormatterCache);
                var selectedCommandObject = command.GetCommandObject<IGridRow>(0);

                // The target falls back from the command's first object to the first selected row,
                // then to the table's first row.
                IGridRow selectedRow = selectedCommandObject ?? EventTable.GetSelectedRows().FirstOrDefault() ?? EventTable.FirstRow;

                // A selected channel row is replaced by its owning event row; the trailing empty
                // row is kept as it is, so pasting there appends.
                IGridRow targetRow = selectedRow is not LastEmptyEventRow ? selectedRow.GetAncestorOfType<EventGridRow>() : selectedRow;

                bool isCut = destinationSiteUtility.TargetOperation == Operation.Cut || destinationSiteUtility.TargetOperation == Operation.MoveCut;

                bool paste = Paste(enumerable, targetRow, isCut);

                // After a cut or move-cut the clipboard is cleared whatever the paste returned, so
                // the same objects cannot be pasted a second time.
                if (isCut)
                {
                    destinationSiteUtility.ClipboardService.ClearClipboard();
                }

                return paste;
            }
        }

        private bool Paste(IEnumerable<ITargetClipboardObject> clipboardObjects, IGridRow targetRow, bool isCut)
        {
            // Distinct stops an object that appears twice on the clipboard from being inserted
            // twice.
            ICoreObject[] array =
                clipboardObjects.Select(obj => obj.RealObject).OfType<ICoreObject>().Distinct().ToArray();

            if (array.Length == 0)
            {
                return false;
            }

            return PasteRows(array, targetRow, isCut);
        }

        private bool PasteRows(ICoreObject[] rowsToPaste, IGridRow targetRow, bool isCut)
        {
            // A target missing from the grid gives -1, which is clamped to 0 so the paste goes to
            // the top.
            int targetPosition = EventTable.Rows.IndexOf(targetRow);
            if (targetPosition < 0)
            {
                targetPosition = 0;
            }

            // An event target moves the position one past it, so rows land after it: a target at
            // index 2 inserts at 3. The trailing empty row keeps its own index.
            if (targetRow is EventGridRow)
            {
                targetPosition++;
            }

            // Every row is inserted at the same position in reverse clipboard order, so the last
            // row goes in first and the earlier ones are placed at that position after it.
            foreach (ICoreObject row in rowsToPaste.Reverse())
            {
                var eventRow = row.GetAttributes<IEventData>().DeserializeRow();
                eventRow.Position = targetPosition;
                EventTable.InsertRow(eventRow);
            }
            if (isCut)
            {
                // The parent table of the first pasted object is used for deleting all of the cut
                // rows.
                var eventTableCoreObject = rowsToPaste.First().GetLinkedObject(EventData.Parent);
                if (eventTableCoreObject != null)
                {
                    var eventTableRowDeleter = new EventTableRowDeleter(eventTableCoreObject);
                    
                    foreach (var row in rowsToPaste)
                    {
                        // Each deletion renumbers the remaining rows straight away, so positions
                        // stay contiguous after every step.
                        eventTableRowDeleter.DeleteRow(row);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Returns null when there is no formatter cache, no independent formatter, or no clipboard
        /// type descriptors; otherwise it returns the clipboard objects filtered by the selected
        /// role.
        /// </summary>
        private ITargetClipboardObjectList GetObjectsOnClipboard(IFormatterCache formatterCache)
        {
            IFormatterCache filteredFormatter = formatterCache;
            if ((((filteredFormatter != null) ?
                filteredFormatter.GetReadOnlyFormatter(typeof(IIndependentFormatter)) :
                null) is IIndependentFormatter independentFormatter) &&
                (independentFormatter.ClipboardTypeDescriptors != null) &&
                independentFormatter.ClipboardTypeDescriptors.Count > 0)
            {
                return independentFormatter.GetClipboardObjects(ClipboardObjectRoleFilter.MatchSelected);
            }

            return null;
        }
    }
}
