/*
 * Imports a sequence table from a workbook file into a sequence object. ImportExcel shows an
 * indeterminate progress window and runs Import inside a transaction on the sequence. Import reads
 * the file through a callback that copies every sheet as cell text, then keeps only the non-empty
 * rows of the "SEQUENCE TABLE" sheet. WriteToSequence then creates rows, applies trigger data and
 * finally the default interval. Row failures travel as ExcelImportException carrying a
 * MessageCodes reason, which Import turns into its return value, while trigger and interval import
 * swallow their own exceptions.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.DataExchange;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Application.SequenceTable;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.Common.UI;
using ProgressWindow = Siemens.Welrator.PlcSim.Common.UI.ProgressWindow;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Extensions;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.ExcelImportExport;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;
using Siemens.Welrator.PlcSim.SimTable.ImportExport;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.ExcelImportExport
{
    public class SequenceImportExcel
    {
        public SequenceImportExcel()
        {
            this.RegisterSingleton();
        }

        /// <summary>
        /// Format and action columns are written as raw cell text in CreateRows; any other
        /// attribute is parsed as a time or written directly.
        /// </summary>
        private bool IsStringAttribute(string attrib)
        {
            return FormatChecker.IsFormatColumn(attrib) || FormatChecker.IsAction(attrib);
        }

        /// <summary>
        /// Matching is case-insensitive through ToUpper, so "true" or "True" disables the row,
        /// while "FALSE" and every other text leave it enabled. A null row, or a row without a
        /// SequenceGridRow, is ignored.
        /// </summary>
        private void SetRowState(ICoreObject row, string rowState)
        {
            if (row == null)
                return;

            SequenceGridRow bl = SequenceGridRow.GetBl(row);

            if (bl == null)
                return;

            if (rowState.ToUpper() == "TRUE")
                bl.IsDisabled = true;
            else if (rowState.ToUpper() == "FALSE")
                bl.IsDisabled = false;
            else
                bl.IsDisabled = false;
        }

        /// <summary>
        /// Returns the first linked row flagged IsStartRow, or null when none is flagged; the
        /// linked-object collection is disposed on exit, including on the early return.
        /// </summary>
        private static SequenceGridRow FindFirstRow(ICoreObject table)
        {
            using (var rows = table.GetLinkedObjects("SequenceRows", GetLinkedObjectsFlags.None))
            {
                foreach (var bl in rows.Cast<object>().Select(coreRow => SequenceGridRow.GetBl(coreRow as ICoreObject)).Where(bl => bl.IsStartRow))
                {
                    return bl;
                }
            }
            return null;
        }

        /// <summary>
        /// A trigger counts only when data exists, its tag address is non-empty and it reports
        /// itself valid.
        /// </summary>
        private static bool IsTriggerValid(Trigger.TriggerData triggerData)
        {
            if (triggerData == null)
                return false;

            if (String.IsNullOrEmpty(triggerData.TagAddress))
                return false;

            if (!triggerData.IsTriggerValid)
                return false;

            return true;
        }

        /// <summary>
        /// Stores the workbook's default interval as an integer, but only when the sequence has the
        /// increment logic, a command processor and a property adapter; otherwise it returns
        /// quietly. A non-numeric value makes Convert.ToInt32 throw, which the empty catch
        /// swallows, so the import still succeeds.
        /// </summary>
        private static void TryImportDefaultInterval(ExcelWorkbook workbook, ICoreObject sequence)
        {
            if (sequence == null)
                return;

            try
            {
                string value = SequenceImportExport.ReadDefaultInterval(workbook);

                if (string.IsNullOrEmpty(value))
                    return;

                Sequence.AutomaticTimeIncrement bl = Sequence.AutomaticTimeIncrement.GetBl(sequence);
                if (bl == null)
                    return;

                if (sequence.GetDlc<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor") == null)
                    return;

                var property = bl.PropertyAdapter;

                if (property == null)
                    return;

                property.PropertyValue = Convert.ToInt32(value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies the trigger read from the workbook in one undoable transaction named
        /// "Sequence.TriggerChanged", so all tag fields change together. Any exception is
        /// swallowed, leaving the row import's result as the outcome.
        /// </summary>
        private void TryImportTrigger(ExcelWorkbook workbook, ICoreObject sequence)
        {
            if (sequence == null)
                return;

            try
            {
                Trigger.TriggerData triggerData = SequenceImportExport.ReadTriggerData(workbook);

                if (!IsTriggerValid(triggerData))
                    return;

                Action action = () =>
                    {
                        SequenceTriggerBl sequenceTriggerBl = SequenceTriggerBl.GetBl(sequence);
                        sequenceTriggerBl.SetTagName(triggerData.TagName);
                        sequenceTriggerBl.SetTagAddress(triggerData.TagAddress);
                        sequenceTriggerBl.SetTagEvent(triggerData.Event);
                        sequenceTriggerBl.SetTagValue(triggerData.Value);
                        sequenceTriggerBl.SetValidity(triggerData.IsTriggerValid);

                        var row = FindFirstRow(sequence);
                        // Cell 4 of the sequence sheet's first row is the step-type column; when
                        // its text equals the en-US name of Set_to_Value, the start row's Action
                        // is set to that type.
                        var actionValue = workbook.Sheets["SEQUENCE TABLE"].Rows[0].Cells[4];
                        string writeValueString = Ioc.Resolve<ActionSupport>().GetString(ActionType.Set_to_Value, "en-US");
                        if (actionValue.ToString() == writeValueString)
                        {
                            row.SetAttribute("Action", ActionType.Set_to_Value);
                        }
                    };

                sequence.InTransaction(action, TargetUndoBehavior.Undoable, null, null, "Sequence.TriggerChanged");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Parsing uses the invariant culture, so the same text is accepted regardless of the
        /// machine's locale; for example "00:00:01.5" parses.
        /// </summary>
        private bool IsTimeFormatCorrect(string time)
        {
            TimeSpan timespan;
            
            bool result = TimeSpan.TryParse(time, CultureInfo.InvariantCulture, out timespan);
            
            return result;
        }

        /// <summary>
        /// Walks the sheet rows in order and returns 0 when all are handled, or 1 at the first
        /// ordinary row whose first cell is not a valid time; rows created before that point stay
        /// in the table. Object-added events are suppressed here and re-enabled by ImportRows,
        /// which then also fixes special-row positioning.
        /// </summary>
        private int CreateRows(SequenceRows rows, ICoreObject sequence, ExcelSheet sheet)
        {
            var attrList = SequenceImportExport.GetAttribList();
            var nonAttrList = SequenceImportExport.GetNonAttribList();
            rows.SuppressObjectAddedEvent = true;
            int col = 0, retVal;
            var count = rows.Count;
            // With exactly two rows present, an item is created at index 1 before any sheet row is
            // read.
            if (count == 2)
            {
                rows.CreateNewItem(count - 1);
            }
            SequenceFastImport fastImport = new SequenceFastImport(sequence);
            foreach (var row in sheet.Rows)
            {
                col = 0;
                var stepType = row.Cells[4];
                var isFirstRow = SequenceImportExport.IsFirstRow(stepType);
                var isLastRow = SequenceImportExport.IsLastRow(stepType);
                // Start and end rows are recognised by cell 4 and skip the time check; every other
                // row needs a parseable time in cell 0.
                if (!(isFirstRow || isLastRow || IsTimeFormatCorrect(row.Cells[0]))) return 1;
                if (isFirstRow || isLastRow)
                {
                    // Special rows create nothing: the start row is skipped entirely, and the end
                    // row's step type and time are written onto the current last row.
                    var newRow = rows[rows.Count - 1];
                    if (isLastRow && newRow != null)
                    {
                        var dataItem = newRow.GetSequenceRowCoreObject();
                        fastImport.WriteAttribute(dataItem, attrList[3], stepType);
                        TimeSpan timespan = default(TimeSpan);
                        TimeFormatConverter.ParseTime(row.Cells[0], out timespan);
                        // The cast truncates, so 1500.7 ms is stored as 1500.
                        var time = (int)timespan.TotalMilliseconds;
                        fastImport.WriteAttribute(dataItem, attrList[0], time.ToString());
                    }
                }
                else
                {
                    ICoreObject coreRow = fastImport.CreateRow(sequence);
                    // Each cell maps to the attribute at the same index in attrList, tracked by
                    // col.
                    foreach (var cellText in row.Cells)
                    {
                        if (!nonAttrList.Contains(attrList[col]))
                        {
                            if (!IsStringAttribute(attrList[col]))
                            {
                                // Attributes whose name contains "Time" are converted to an
                                // integer; text that fails to parse leaves the attribute
                                // unwritten.
                                if (attrList[col].Contains("Time"))
                                {
                                    int timeInt = 0;
                                    var result = TimeFormatConverter.ParseTime(cellText, out timeInt);
                                    if (result)
                                            fastImport.WriteAttribute(coreRow , attrList[col],timeInt.ToString());
                                }
                                else
                                {
                                    fastImport.WriteAttribute(coreRow , attrList[col], cellText);
                                }
                            }
                            else
                            {
                                if (FormatChecker.IsFormatColumn(attrList[col]))
                                    fastImport.WriteAttribute(coreRow , attrList[col], cellText);
                                if (FormatChecker.IsAction(attrList[col]))
                                    fastImport.WriteAttribute(coreRow , attrList[col], cellText);
                            }
                        }
                        else
                        {
                            // Columns listed in nonAttrList are not attributes; their text is
                            // treated as the row's disabled state and applied in a transaction of
                            // its own.
                            if (coreRow != null)
                            {
                                var row1 = coreRow;
                                var state = cellText;

                                void Action() { if (state != null) SetRowState(row1, state); }

                                row1.InTransaction(Action);
                            }
                        }

                        ++col;
                    }
                }
            }
            retVal = 0;
            return retVal;
        }

        /// <summary>
        /// Throws FileInUse when the file is open elsewhere, and ImportExcelFailed when the reader
        /// does not return an ExcelWorkbook. Empty rows of the sequence sheet are dropped so that
        /// CreateRows sees only content rows.
        /// </summary>
        private ExcelWorkbook ReadWorkBook(string fileName, ICommandProcessor commandProcessor)
        {
            if (Ioc.Resolve<FileService>().IsFileInUse(fileName))
                throw new ExcelImportException(MessageCodes.FileInUse);

            var workBook = Ioc.Resolve<Common.ImportExport.Excel>().ReadFromFile(fileName, SequenceImportCallback, commandProcessor);
            var excelWorkBook = workBook as ExcelWorkbook;
            if (excelWorkBook == null)
                throw new ExcelImportException(MessageCodes.ImportExcelFailed);
          
            if (excelWorkBook.Sheets.ContainsKey("SEQUENCE TABLE"))
            {
                var sheet = excelWorkBook.Sheets["SEQUENCE TABLE"];
                var rows = sheet.Rows.Where(r => !r.IsEmpty());
                sheet.Rows = rows.ToList();
            }
           
            return excelWorkBook;
        }

        /// <summary>
        /// Converts the reader's workbook into ExcelWorkbook form, copying every sheet with each
        /// cell reduced to its text; null cells become empty strings and null rows keep a null cell
        /// list. A file without the sequence sheet yields Ok with no workbook attached.
        /// </summary>
        private CommandResult SequenceImportCallback(IWorkbook workBook)
        {
            if (!workBook.SheetNames.Contains("SEQUENCE TABLE"))
                return (new CommandResult(CommandReturnCodes.Ok));

            ExcelWorkbook excelWorkBook = new ExcelWorkbook();
           
            foreach (string sheetName in workBook.SheetNames)
                excelWorkBook.Sheets[sheetName] = new ExcelSheet() { Rows = workBook[sheetName].Select(row => new ExcelRow() { Cells = row != null ? row.Select(cell => cell?.Text ?? "")?.ToList() : null }).ToList() };

            // Finaly return workbook
            return new CommandResult(CommandReturnCodes.Ok, excelWorkBook);
        }

        /// <summary>
        /// Requires the row logic and at least two existing rows, throwing WrongFormat or the
        /// row-count code otherwise. Clean-up runs before the error check, so even after a failed
        /// row the table gets its empty row, correct special-row order and a refresh before
        /// ImportExcelWithErrors is thrown.
        /// </summary>
        private void ImportRows(ExcelSheet sheet, ICoreObject sequence)
        {
           
            SequenceRows rowsBl = SequenceRows.GetBl(sequence);
            if (rowsBl == null) throw new ExcelImportException(MessageCodes.WrongFormat);
            if (rowsBl.Count < 2) throw new ExcelImportException(MessageCodes.ImportExcelFailedOfWrongRowCount);
            var processedRows = CreateRows(rowsBl, sequence,sheet);
            rowsBl.SuppressObjectAddedEvent = false;
            rowsBl.EnsureEmptyRowExists();
            rowsBl.EnsureCorrectSpecialRowPositioning();
            rowsBl.Refresh();
            if (processedRows > 0)
                throw new ExcelImportException(MessageCodes.ImportExcelWithErrors);
        }

        /// <summary>
        /// Maps outcomes to MessageCodes: an ExcelImportException gives its Reason and any other
        /// exception gives WrongFormat. The finally block restores the default application state
        /// even when Busy was never reached.
        /// </summary>
        private MessageCodes Import(ICoreObject sequence, string fileName)
        {
            try
            {
                ExcelWorkbook workbook = ReadWorkBook(fileName, sequence.GetDlc<ICommandProcessor>(null));
               
                if (workbook== null || !workbook.Sheets.ContainsKey("SEQUENCE TABLE"))
                    return MessageCodes.WrongFormat;

                BL.Common.Helpers.ApplicationHelper.Busy();
                WriteToSequence(workbook, sequence);
                return MessageCodes.ImportExcelSucceed;
            }
            catch (ExcelImportException e)
            {
                return e.Reason;
            }
            catch (Exception)
            {
                return MessageCodes.WrongFormat;
            }
            finally
            {
                BL.Common.Helpers.ApplicationHelper.Default();
            }
        }

        /// <summary>
        /// Rows are imported first and may throw; the trigger and interval steps that follow
        /// swallow their own failures, so they never change the reported result.
        /// </summary>
        private void WriteToSequence(ExcelWorkbook workbook, ICoreObject sequence)
        {
            var sheet = workbook.Sheets["SEQUENCE TABLE"];
            ImportRows(sheet, sequence);
            TryImportTrigger(workbook, sequence);
            TryImportDefaultInterval(workbook, sequence);
        }

        /// <summary>
        /// Returns true for full success and also for ImportExcelWithErrors, and false for every
        /// other code. The import runs in one transaction on the sequence, the grid is refreshed
        /// afterwards, and the result message is shown only after the progress window is disposed.
        /// </summary>
        public bool ImportExcel(string fileName, ICoreObject sequence)
        {
            var context = ((IWorkingContextProvider)sequence).WorkingContext;

            // Remains WrongFormat if the transaction never runs the lambda.
            MessageCodes result = MessageCodes.WrongFormat;
           
            using (ProgressWindow pw = new ProgressWindow())
            {
                // Init progress bar contents
                pw.Init(
                    context,
                    MultiLingual.Load(() => ProgressWindowResources.ImportCaption),
                    MultiLingual.Load(() => ProgressWindowResources.ExcelImportCoreText),
                    MultiLingual.Load(() => ProgressWindowResources.ImportProgressText, Siemens.Automation.Basics.MultilingualTextFactory.CreateStringBased(fileName)),
                    ProgressType.Indeterminate,
                    1,
                    false);

                // Start
                pw.Begin();

                // Import Sequence
                sequence.InTransaction(()=>
                {
                    result = Import(sequence, fileName);
                });

                // Tell views to refresh their data
                SequenceGridControls.RefreshGridForMassImport(sequence, String.Empty);
            }
         
            SequenceInfoDisplayer sequenceInfoDisplayer = new SequenceInfoDisplayer(context);
            sequenceInfoDisplayer.DisplayInfoMessage(result);
            return (result == MessageCodes.ImportExcelSucceed || result == MessageCodes.ImportExcelWithErrors);
        }
    }

    /// <summary>
    /// Carries a MessageCodes reason from the import steps up to Import, which returns that reason
    /// instead of rethrowing.
    /// </summary>
    internal class ExcelImportException : Exception
    {
        public readonly MessageCodes Reason;

        public ExcelImportException(MessageCodes reason)
        {
            Reason = reason;
        }
    }
}
