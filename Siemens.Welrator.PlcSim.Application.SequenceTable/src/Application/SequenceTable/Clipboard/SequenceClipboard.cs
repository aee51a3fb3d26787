/*
 * Pastes clipboard content into a sequence table. The public Paste checks the command, reads the
 * clipboard objects through the formatter cache in the command arguments, and takes the target row
 * from the command or else from the last selected core object. Clipboard core objects that are job
 * rows are copied into the target table in a command-processor transaction and inserted at that
 * row. On a cut, the originals are then taken out of their source table's row collection and
 * deleted in a transaction. When no such rows exist, formattable clipboard data goes to the shared
 * paste path instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.Clipboard;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Model = Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.Clipboard
{
    internal class SequenceClipboard : ClipboardBase
    {
        private readonly ILocalSelectionProvider m_SelectionProvider;
        private readonly IWorkingContext m_Workingcontext;

        internal SequenceClipboard(IWorkingContext workingContext, ILocalSelectionProvider selectionProvider)
            : base(workingContext)
        {
            // A null provider is rejected because GetActiveGridRow dereferences it without a
            // check.
            if (selectionProvider == null) throw new ArgumentNullException(nameof(selectionProvider));
            m_SelectionProvider = selectionProvider;
            m_Workingcontext = workingContext;
        }
        public override bool Paste(ICommand command, ILocalSelectionProvider selectionProvider)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("Command does not contain any CommandObjects", nameof(command));
            }

            // The formatter cache comes from the "FormatterCache" argument, and the cast fails if
            // that argument holds another type. An empty clipboard returns false rather than
            // throwing.
            var objectsOnClipboard = GetObjectsOnClipboard((IFormatterCache) command.Arguments["FormatterCache"]);
            if (objectsOnClipboard == null || objectsOnClipboard.Count == 0)
            {
                return false;
            }

            // Only the first command object is used as the paste target.
            var targetSequenceTable = (ICoreObject)command.CommandObjects[0];
            // A row supplied by the caller wins. Otherwise the last selected row is used, which is
            // null when nothing suitable is selected.
            var gridRow = command.Arguments["IDomainGridObject"] as SequenceGridRow ?? GetActiveGridRow();
            bool isCutOperation = IsCutOperation(command.Arguments["SourceOperation"]);
            return Paste(targetSequenceTable, objectsOnClipboard, isCutOperation, gridRow);
        }

        private bool Paste(ICoreObject targetSequenceTable, IEnumerable<ITargetClipboardObject> clipboardObjects, bool isCutOperation, SequenceGridRow gridRow)
        {
            // Unwraps each clipboard entry to the object it carries.
            var clipboardRows = clipboardObjects.Select(o => o.RealObject).ToList();

            // Core objects take priority. If at least one is a job row, only those rows are pasted
            // and any formattable data is ignored. Rows that fail RowCanBeCopied are dropped here.
            var sequenceCoreObjectRows = clipboardRows.OfType<ICoreObject>().Where(RowCanBeCopied).ToList();
            if (sequenceCoreObjectRows.Count > 0)
            {
                return PasteCoreObjects(targetSequenceTable, sequenceCoreObjectRows, isCutOperation, gridRow);
            }
            var formattableData = clipboardRows.OfType<IClipboardFormattable>().ToList();
            // The generic paste runs only when formattable data exists; an empty list returns
            // false without calling it.
            return formattableData.Count > 0 && CommonPaste.Paste(targetSequenceTable, formattableData);
        }

        /// <summary>
        /// Finds the source row collection from the first row alone, so every source row is treated
        /// as belonging to that table. Null or empty input gives null.
        /// </summary>
        private static SequenceRows GetOriginTable(IList<ICoreObject> sourceObjects)
        {
            if (sourceObjects == null) return null;
            if (sourceObjects.Count <= 0) return null;
            var sequenceRow = sourceObjects[0];
            return SequenceGridRowBase.GetRows(sequenceRow);
        }

        private bool PasteCoreObjects(ICoreObject targetSequenceTable, IList<ICoreObject> sourceObjects, bool isCut, SequenceGridRow gridRow)
        {
            // The copy must succeed before anything is removed, so a failed copy leaves the
            // originals of a cut in place.
            if (!Copy(sourceObjects, gridRow, targetSequenceTable)) return false;
            if (isCut)
            {
                var sequenceRows = GetOriginTable(sourceObjects);
                if (sequenceRows == null) return false;
                foreach (var sourceObject in sourceObjects)
                {
                    // Each row is first removed from the source collection; afterwards all of them
                    // are deleted in one transaction on that collection's object.
                    sequenceRows.Remove(SequenceGridRow.GetBl(sourceObject));
                }
                sequenceRows.CoreObject.InTransaction(() => DeleteSourceObjects(sourceObjects));
            }
            return true;
        }

        /// <summary>
        /// Copies all source rows into the target table in one transaction and places them at
        /// gridRow. Success needs exactly as many pasted objects as sources. With 3 sources and 3
        /// pasted rows, the rows are inserted and true is returned. With 3 sources and 2 pasted
        /// rows, nothing is inserted and false is returned.
        /// </summary>
        private bool Copy(ICollection<ICoreObject> sourceObjects, SequenceGridRow gridRow, ICoreObject targetSequenceTable)
        {
            var copyParams = CreateCopyParams(targetSequenceTable);

            foreach (var sourceObject in sourceObjects)
            {
                // Each copy is attached to the target through the SequenceRows relation.
                copyParams.Add(sourceObject, Model.SequenceRow.InRelations.SequenceRows);
            }

            // Starts as an empty array, so the count check below compares against zero if the
            // transaction never assigns it.
            var pastedObjects = Array.Empty<ICoreObject>();
            var cmdProcessor = (ICommandProcessor)m_Workingcontext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            cmdProcessor.InTransaction(() => { pastedObjects = targetSequenceTable.Context.CopyObjects(copyParams);});

            if (sourceObjects.Count == pastedObjects.Length)
            {
                SequenceRows.GetBl(targetSequenceTable).PasteRowsToCollection(pastedObjects, gridRow);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A row qualifies only if it carries sequence-row attributes and its action is a job row.
        /// </summary>
        private static bool RowCanBeCopied(ICoreObject row)
        {
            var sequenceRow = row.GetAttributes<ISequenceRow>();
            return sequenceRow != null && sequenceRow.Action.IsJobRow();
        }

        protected SequenceGridRow GetActiveGridRow()
        {
            // The last core-object selection decides the row. Other selection kinds are skipped,
            // and an empty selection gives null.
            var sequenceGridConnector = m_SelectionProvider.GetSelectedComponents().OfType<CoreObjectSelection>().LastOrDefault();
            return sequenceGridConnector == null ? null : SequenceGridRow.GetBl(sequenceGridConnector.SelectedObject);
        }
    }
}
