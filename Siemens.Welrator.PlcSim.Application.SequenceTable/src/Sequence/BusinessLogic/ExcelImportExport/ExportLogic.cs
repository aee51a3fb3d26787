/*
 * Exports a sequence's rows, trigger settings and automatic time increment to an Excel file, and
 * reports the outcome to the user. The static MessageCode field carries the result from one call
 * to the next. The expected order is GetExportFileName to pick the target, then EasyExport to
 * write it, then DisplayExportResultMessage to show whatever code the last step left. A cancelled
 * dialog returns null without touching MessageCode, so the code from an earlier export stays in
 * place.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.SimTable;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.SequenceTable;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.ExcelImportExport
{
    public static class ExportLogic
    {
        /// <summary>
        /// Outcome of the most recent export step, shared by every caller of this static class;
        /// only GetExportFileName's catch and EasyExport write it, and DisplayExportResultMessage
        /// reads it.
        /// </summary>
        private static MessageCodes MessageCode;

        /// <summary>
        /// Retrieve the trigger data from the sequence.
        /// </summary>
        private static TriggerData GetTriggerData(ICoreObject sequence, IWorkingContext context)
        {
            // A null sequence or context, or a sequence with no trigger logic, yields null trigger
            // data rather than an error, and EasyExport passes that null straight into the export
            // data.
            if (sequence == null)
            {
                return null;
            }
            if (context == null)
            {
                return null;
            }

            try
            {
                var sequenceTrigger = SequenceTriggerBl.GetBl(sequence);
                if (sequenceTrigger == null)
                {
                    return null;
                }

                return new TriggerData(sequenceTrigger.GetTagName(),
                    sequenceTrigger.GetTagAddress(),
                    sequenceTrigger.GetTriggerValueFormatAsString(),
                    sequenceTrigger.GetTriggerValue(), sequenceTrigger.GetComparisonType(),
                    sequenceTrigger.IsTriggerValid());
            }
            catch
            {
                // Any failure while reading the trigger is rethrown as a plain Exception; because
                // EasyExport calls this inside its own try, that ends as ExportExcelFailed.
                throw new Exception();
            }
        }

        /// <summary>
        /// Show the save-as dialog for the excel file and return the full path and name of the file to export to.
        /// </summary>
        public static string GetExportFileName()
        {
            try
            {
                string fileName;
                // The chosen path is returned only when the dialog reports success; a cancel falls
                // through to the null return.
                var result = Ioc.Resolve<ExcelFileDialog>().ShowSaveFileDialog(out fileName);
                if (result)
                {
                    return fileName;
                }
            }
            catch (Exception)
            {
                MessageCode = MessageCodes.ExportExcelFailed;
            }

            return null;
        }

        /// <summary>
        /// Export a sequence to excel.
        /// </summary>
        public static void EasyExport(ICoreObject sequence, IWorkingContext context, string fileName)
        {
            var sequenceRows = SequenceRows.GetBl(sequence);
            if (sequenceRows == null)
            {
                // Without row logic on the sequence nothing is exported, and the failure code is
                // left for the result message.
                MessageCode = MessageCodes.ExportExcelFailed;
                return;
            }
            var rows = sequenceRows.Cast<SequenceGridRow>().ToList();

            var incrementTime = AutomaticTimeIncrement.GetBl(sequence).GetMilliseconds();
            // Formatted with the invariant culture so the exported increment text does not change
            // with the user's regional settings.
            var incrementString = incrementTime.ToString(CultureInfo.InvariantCulture);
            try
            {
                // Busy is undone by Default in the finally block, so Default runs whether the
                // export succeeds, returns false or throws.
                ApplicationHelper.Busy();

                MessageCode = SequenceImportExport.ExportToExcel(
                    new SequenceImportExport.ExcelExportData(rows, GetTriggerData(sequence, context), incrementString),
                    fileName, context.DlcManager, sequence)
                        ? MessageCodes.ExportExcelSucceed
                        : MessageCodes.ExportExcelFailed;
            }
            catch
            {
                MessageCode = MessageCodes.ExportExcelFailed;
            }
            finally
            {
                ApplicationHelper.Default();
            }
        }

        /// <summary>
        /// Open a dialog showing the export success or failure message.
        /// </summary>
        public static void DisplayExportResultMessage(IWorkingContext context)
        {
            var infoDisplayer = new SequenceInfoDisplayer(context);
            infoDisplayer.DisplayInfoMessage(MessageCode);
        }
    }
}
