/*
 * Copies selected grid rows of type T to the clipboard and pastes clipboard objects back into the
 * grid. Each public method opens a source or destination clipboard utility from the working
 * context and disposes it at the end. Copy places the selected T rows into the command and hands
 * them to the common copy service. Paste reads objects through the independent formatter, resolves
 * a target row, inserts the core objects at that row's index, and for a cut deletes the originals
 * and clears the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public class GridClipboard<T> where T : class, IGridRow
    {
        private readonly PlcSimGrid Grid;
        private readonly IWorkingContext WorkingContext;

        public GridClipboard(IWorkingContext workingContext, PlcSimGrid grid)
        {
            WorkingContext = workingContext;
            Grid = grid;
        }

        public bool CanCopy(ICommand command)
        {
            using (var sourceUtility = ClipboardUtility.CreateSourceSiteUtility(WorkingContext))
            {
                // Copying needs at least one selected row of type T in addition to the copy
                // service's own permission.
                var selectedRowsOfType = Grid.GetSelectedRows().OfType<T>().Any();
                var commonCopy = sourceUtility.GetService<ICommonCopy>();

                return selectedRowsOfType && commonCopy.CanCopy(command);
            }
        }

        public CommandResult Copy(ICommand command)
        {
            using (var sourceUtility = ClipboardUtility.CreateSourceSiteUtility(WorkingContext))
            {
                var commonCopy = sourceUtility.GetService<ICommonCopy>();

                if (!commonCopy.CanCopy(command))
                {
                    return new CommandResult(CommandReturnCodes.GeneralFailure);
                }

                foreach (var selectedRow in Grid.GetSelectedRows().OfType<T>())
                {
                    command.CommandObjects.Add(selectedRow);
                }

                // Short-circuit: CopyToClipboard runs only if AddObjects succeeded.
                var success = commonCopy.AddObjects(command) && commonCopy.CopyToClipboard();
                return success ? new CommandResult(CommandReturnCodes.Success) : new CommandResult(CommandReturnCodes.GeneralFailure);
            }
        }

        public bool CanPaste()
        {
            using (var destUtility = ClipboardUtility.CreateDestinationSiteUtility(WorkingContext))
            {
                var objectsOnClipboard = GetObjectsOnClipboard(destUtility.FormatterCache);
                // Pasting is possible only when at least one clipboard entry wraps an ICoreObject.
                return objectsOnClipboard != null &&
                    objectsOnClipboard.Select(obj => obj.RealObject).OfType<ICoreObject>().Any();
            }
        }

        public bool Paste(ICommand command)
        {
            using (var destUtility = ClipboardUtility.CreateDestinationSiteUtility(WorkingContext))
            {
                var objectsOnClipboard = GetObjectsOnClipboard(destUtility.FormatterCache);
                if (objectsOnClipboard == null)
                {
                    return false;
                }

                // The target falls back from the command's object to the first selected row, and
                // then to the grid's first row.
                var insertIntoRow = command.GetCommandObject<IGridRow>() ??
                    Grid.GetSelectedRows().FirstOrDefault() ?? Grid.FirstRow;

                // Move and MemberUpdate are both handled as a cut, so the source objects are
                // deleted after pasting.
                var isCut = destUtility.TargetOperation == Operation.Move || destUtility.TargetOperation == Operation.MemberUpdate;
                var isSuccess = Paste(objectsOnClipboard, insertIntoRow.GetAncestorOfType<T>(), isCut);
                // The clipboard is cleared after a cut whether or not the paste succeeded.
                if (isCut)
                {
                    destUtility.ClipboardService.ClearClipboard();
                }

                return isSuccess;
            }
        }

        private bool Paste(IEnumerable<ITargetClipboardObject> clipboardObjects, IGridRow targetRow, bool isCut)
        {
            // Distinct drops repeated core objects, so an object listed twice on the clipboard is
            // pasted once.
            var rowsToPaste = clipboardObjects.Select(obj => obj.RealObject).OfType<ICoreObject>().Distinct().ToArray();
            if (rowsToPaste.Length == 0)
            {
                return false;
            }

            return PasteRows(rowsToPaste, targetRow, isCut);
        }

        private bool PasteRows(ICoreObject[] rowsToPaste, IGridRow targetRow, bool isCut)
        {
            var index = Grid.Rows.IndexOf(targetRow);
            // A target row not found in Rows gives -1, which is mapped to inserting at the top.
            if (index < 0)
            {
                index = 0;
            }

            PasteRows(rowsToPaste, index, isCut);
            return true;
        }

        protected virtual void PasteRows(ICoreObject[] rows, int targetIndex, bool isCut)
        {
            Grid.PasteRows(targetIndex, rows);

            // Deletion comes after Grid.PasteRows, so the originals still exist while they are
            // being pasted.
            if (isCut)
            {
                foreach (var row in rows)
                {
                    row.Delete();
                }
            }
        }

        private ITargetClipboardObjectList GetObjectsOnClipboard(IFormatterCache formatterCache)
        {
            var independentFormatter = formatterCache?.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
            // A missing formatter cache, a missing independent formatter or an empty set of
            // clipboard type descriptors each mean nothing can be pasted, which is signalled by
            // null.
            if (independentFormatter?.ClipboardTypeDescriptors == null || independentFormatter.ClipboardTypeDescriptors.Count <= 0)
            {
                return null;
            }

            return independentFormatter.GetClipboardObjects(ClipboardObjectRoleFilter.MatchSelected);
        }
    }
}
