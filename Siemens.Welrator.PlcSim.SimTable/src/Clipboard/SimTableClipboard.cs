/*
 * Handles pasting into a sim table. The public Paste checks the command, reads the clipboard
 * through the formatter cache, takes the first command object as the target table and chooses an
 * insertion row. Core objects on the clipboard are copied into the table's Rows relation inside
 * one transaction and then placed in the grid. Otherwise, formattable objects go to CommonPaste.
 * On a cut, the sources are deleted in that same transaction, and only after the copy has
 * succeeded. ShouldPreventPaste is a separate check that refuses clipboard data that has no text
 * format or has too many columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.Clipboard;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.DomainGrid;
using ClipboardService = Siemens.Automation.CommonServices.ClipboardService;

namespace Siemens.Welrator.PlcSim.SimTable.Clipboard
{
    internal class SimTableClipboard : ClipboardBase
    {
        internal SimTableClipboard(IWorkingContext workingContext)
            : base(workingContext)
        {
        }

        /// <summary>
        /// Throws when the command is null or has no command objects, and returns false when the
        /// clipboard offers nothing to paste.
        /// </summary>
        public override bool Paste(ICommand command, ILocalSelectionProvider selectionProvider)
        {
            if(command == null)
            {
                throw new ArgumentNullException("command");
            }

            if(command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("Command parameter does not contain any CommandObjects", "command");
            }

            // The as-cast leaves the cache null when the argument is missing or of another type.
            ClipboardService.IFormatterCache cache = command.Arguments["FormatterCache"] as ClipboardService.IFormatterCache;
            ClipboardService.ITargetClipboardObjectList targetClipboardObjectList = GetObjectsOnClipboard(cache);
            if(targetClipboardObjectList == null || targetClipboardObjectList.Count == 0)
            {
                return false;
            }

            //Note: The target is the SimTable
            ICoreObject targetSimTable = (ICoreObject) command.CommandObjects[0];

            bool sourceOpeartionIsCut = IsCutOperation(command.Arguments["SourceOperation"]);

            IDomainGridObject insertionPoint = GetInsertionPoint(command, selectionProvider);
            return Paste(targetSimTable, targetClipboardObjectList, sourceOpeartionIsCut, insertionPoint);
        }

        private static bool IsSimTableGridRow(ICommand command)
        {
            if(command.CommandObjects[0] is SimTableGridRow)
            {
                return true;
            }
            if(command.CommandObjects[0] is SimTableGridRowProxy)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True means the paste must be blocked.
        /// </summary>
        public bool ShouldPreventPaste(ICommand command)
        {
            IDataObject data = ClipboardService.GetClipboardData();
            // Paste require "Text" format
            if(!data.GetFormats().Any(f => f.Equals(DataFormats.Text)))
            {
                return true;
            }

            ClipboardService.ITextGridFormatter textGridFormatter = (ClipboardService.ITextGridFormatter)ClipboardService.GetReadOnlyFormatter(
                typeof(ClipboardService.ITextGridFormatter), data);

            // TIA-7899: Prevent paste if too many columns 
            if(textGridFormatter.ColumnCount > 17)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Tries, in order: an explicit IDomainGridObject argument, then the last selected grid
        /// object, then the row behind the last CoreObjectSelection. The result may be null, in
        /// which case rows are added without a target position.
        /// </summary>
        private static IDomainGridObject GetInsertionPoint(ICommand command, ILocalSelectionProvider selectionProvider)
        {
            IDomainGridObject insertionPoint = command.Arguments["IDomainGridObject"] as IDomainGridObject;
            if(insertionPoint != null)
            {
                return insertionPoint;
            }

            ICollection selectedComponents = selectionProvider.GetSelectedComponents();
            insertionPoint = selectedComponents.OfType<IDomainGridObject>().LastOrDefault();
            if(insertionPoint != null)
            {
                return insertionPoint;
            }

            return selectedComponents
                .OfType<CoreObjectSelection>()
                .Select(cos => SimTableGridRow.GetBl(cos.SelectedObject))
                .LastOrDefault();
        }

        /// <summary>
        /// Core objects take priority, so when any are present the formattable objects on the
        /// clipboard are ignored.
        /// </summary>
        private bool Paste(ICoreObject targetSimTable, IEnumerable<ClipboardService.ITargetClipboardObject> clipboardObjects,
            bool sourceOpeartionIsCut, IDomainGridObject targetRow)
        {
            List<object> objectsOnClipboard = clipboardObjects.Select(o => o.RealObject).ToList();

            List<ICoreObject> coreObjects = objectsOnClipboard.OfType<ICoreObject>().ToList();
            if(coreObjects.Count > 0)
            {
                return PasteCoreObjects(targetSimTable, coreObjects, sourceOpeartionIsCut, targetRow);
            }
            
            List<ClipboardService.IClipboardFormattable> otherObjects = objectsOnClipboard.OfType<ClipboardService.IClipboardFormattable>().ToList();
            // False when the clipboard holds neither core objects nor formattable objects.
            return otherObjects.Count > 0 && CommonPaste.Paste(targetSimTable, otherObjects);
        }

        private bool PasteCoreObjects(ICoreObject targetTable, IList<ICoreObject> sourceObjects, bool isCut, IDomainGridObject targetRow)
        {
            bool success = true;
            // The result is passed out through a captured flag, because InTransaction takes an
            // Action with no return value.
            Action pasteAction = () =>
            {
                // Returning early here means that a failed copy never deletes the cut sources.
                if(!Paste(sourceObjects, targetTable, targetRow))
                {
                    success = false;
                    return;
                }
                if(isCut)
                {
                    DeleteSourceObjects(sourceObjects);
                }
            };
            targetTable.InTransaction(pasteAction, TargetUndoBehavior.AllTargetUndoEntriesRemoved, null, null, "Common.SubPaste");
            return success;
        }

        /// <summary>
        /// All sources go into one copy parameter set aimed at the Rows relation, so a single
        /// CopyObjects call copies them together.
        /// </summary>
        private bool Paste(IList<ICoreObject> sourceObjects, ICoreObject targetTable, IDomainGridObject targetRow)
        {
            ICopyParams copyParams = CreateCopyParams(targetTable);
            foreach(ICoreObject srcObject in sourceObjects)
            {
                copyParams.Add(srcObject, SimTableRow.InRelations.Rows);
            }

            ICoreObject[] targetObjects = targetTable.Context.CopyObjects(copyParams);
            if(sourceObjects.Count != targetObjects.Length)
            {
                //TIA-6324: Somehow paste didn't work
                return false;
            }

            SimTableGrid simTable = SimTableGrid.GetBl(targetTable);
            // Stays -1 for every row when there is no target row; otherwise it starts at the
            // target's index in the grid.
            int insertIndex = -1;
            if(targetRow != null)
            {
                insertIndex = simTable.IndexOf(targetRow);
            }
            
            foreach(SimTableGridRow gridRow in targetObjects.Select(SimTableGridRow.GetBl))
            {
                simTable.Insert(insertIndex, gridRow);
                if(insertIndex != -1)
                {
                    // Moving forward after each insert keeps the clipboard order, e.g. a target at
                    // index 3 with two rows inserts them at 3 and 4.
                    insertIndex++;
                }
            }
            
            return true;
        }
    }
}
