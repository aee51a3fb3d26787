/*
 * Moves a sequence table to and from a spreadsheet. Export writes a "SEQUENCE TABLE" sheet with
 * one row per non-empty grid row, plus optional "SEQUENCE TRIGGER" and "SEQUENCE DEFAULTINTERVAL"
 * sheets, and then saves the file. The import helpers read the trigger and default-interval sheets
 * back from an ExcelWorkbook. Cell order on export must match the order the readers expect.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DataExchange;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Extensions;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.RowState;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.VariableService;
using ActionCode = Siemens.Welrator.PlcSim.Common.Constants.ActionCode;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    [UsedImplicitly]
    public class SequenceImportExport
    {
        /// <summary>
        /// Bundles the rows, trigger data and default interval handed to ExportToExcel.
        /// </summary>
        public class ExcelExportData
        {
            public ExcelExportData(IEnumerable<SequenceGridRow> gridRowCol, TriggerData triggerData,
                string defaultInterval)
            {
                SequenceRows = gridRowCol;
                TriggerData = triggerData;
                DefaultInterval = defaultInterval;
            }

            public IEnumerable<SequenceGridRow> SequenceRows { get; private set; }

            public TriggerData TriggerData { get; private set; }

            public string DefaultInterval { get; private set; }
        }

        /// <summary>
        /// A first row is recognised by the trigger-condition or start-sequence action code, or by
        /// the literal text "Start sequence". Null or empty input gives false.
        /// </summary>
        public static bool IsFirstRow(string action)
        {
            if (string.IsNullOrEmpty(action))
                return false;
            if (ActionCode.Trigger_Condition == action)
                return true;
            if (ActionCode.Start_Sequence == action)
                return true;
            if ("Start sequence" == action)
                return true;
            return false;
        }

        /// <summary>
        /// A last row is recognised by the continuous, repeat or stop sequence action codes; null
        /// or empty input gives false.
        /// </summary>
        public static bool IsLastRow(string action)
        {
            if (string.IsNullOrEmpty(action))
                return false;
            if (ActionCode.Continuous_Sequence == action)
                return true;
            if (ActionCode.Repeat_Sequence == action)
                return true;
            if (ActionCode.Stop_Sequence == action)
                return true;
            return false;
        }

        /// <summary>
        /// Unboxing throws if the attribute is not an ActionType. Values not listed give an empty
        /// string.
        /// </summary>
        private static string ReadActionAttribute(IDomainGridObject gridObject, string attrib)
        {
            var actionTypeVal = (ActionType) gridObject.GetAttribute(attrib);

            switch (actionTypeVal)
            {
                case ActionType.Set_to_Value:
                    return ActionCode.Set_to_Value;
                case ActionType.Set_to_Frequency:
                    return ActionCode.Set_to_Frequencey;
                case ActionType.Start_Sequence:
                    return ActionCode.Start_Sequence;
                case ActionType.Stop_Sequence:
                    return ActionCode.Stop_Sequence;
                case ActionType.Trigger_Condition:
                    return ActionCode.Trigger_Condition;
                case ActionType.Repeat_Sequence:
                    return ActionCode.Repeat_Sequence;
            }

            return string.Empty;
        }

        /// <summary>
        /// The "Action" attribute is mapped from its enum through ReadActionAttribute. Every other
        /// attribute is read as text, and null becomes "".
        /// </summary>
        private static string ReadStringAttribSave(IDomainGridObject gridObject, string attrib)
        {
            if (gridObject == null)
                return string.Empty;
            if (string.IsNullOrEmpty(attrib))
                return string.Empty;
            if (attrib == "Action")
                return ReadActionAttribute(gridObject, attrib);
            var value = gridObject.GetStringAttribute(attrib);
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            return value;
        }

        /// <summary>
        /// Used for the Time column: the stored text is converted by StandardTimeConverter in the
        /// context of the sequence core object before export.
        /// </summary>
        private static string ReadStringAttribSave(IDomainGridObject gridObject, string attrib, ICoreObject coreObject)
        {
            if (gridObject == null)
                return string.Empty;
            if (string.IsNullOrEmpty(attrib))
                return string.Empty;
            var value = StandardTimeConverter.UserToDateTime(gridObject.GetStringAttribute(attrib), coreObject);
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            return value;
        }

        /// <summary>
        /// Writes the row's disabled flag as bool text, "True" or "False".
        /// </summary>
        private static string ReadStringRowState(IDomainGridObject gridObject)
        {
            if (gridObject == null)
                return string.Empty;
            return RowStateBl.GetBl(gridObject.GetSequenceRowCoreObject()).IsDisabled.ToString();
        }

        /// <summary>
        /// dlc is only checked for null and not otherwise used. The attribute is unboxed as a
        /// Format, which throws for any other type, and is written as its entry in the registered
        /// format list formatted with "en-US".
        /// </summary>
        private static string ReadAttribSave(IDomainGridObject gridObject, string attrib, IDlcManager dlc)
        {
            if (gridObject == null)
                return string.Empty;
            if (dlc == null)
                return string.Empty;
            if (string.IsNullOrEmpty(attrib))
                return string.Empty;

            var formatList = Ioc.Resolve<FormatSupport>().GetAllFormats();
            var attribute = gridObject.GetAttribute(attrib);
            if (attribute == null)
                return string.Empty;

            var format = (Format) attribute;
            return formatList[format].ToString("en-US");
        }

        /// <summary>
        /// RowState is exported but is not a grid attribute; it is read from the row state instead.
        /// </summary>
        public static IList<string> GetNonAttribList()
        {
            return new List<string>
                {"RowState"};
        }

        /// <summary>
        /// Order matters: ExportCallback and IsRowEmpty read by index, with 0 Time, 1 Name, 2
        /// Address, 3 Format, 4 Action, 5 ActionParameter and 6 Comment. RowState at index 7 is not
        /// read by index.
        /// </summary>
        public static IList<string> GetAttribList()
        {
            return new List<string>
            {
                "Time",
                "Name",
                "Address",
                "Format",
                "Action",
                "ActionParameter",
                "Comment",
                "RowState"
            };
        }

        /// <summary>
        /// Returns the first cell of the first row. The sheet must hold at least one row with one
        /// cell, or indexing throws. A missing sheet gives "".
        /// </summary>
        public static string ReadDefaultInterval(ExcelWorkbook workBook)
        {
            if (!workBook.Sheets.ContainsKey("SEQUENCE DEFAULTINTERVAL"))
                return string.Empty;
            return workBook.Sheets["SEQUENCE DEFAULTINTERVAL"].Rows[0].Cells[0];
        }

        /// <summary>
        /// Reads the six cells in the order ExportTrigger writes them: name, address, data type,
        /// value, event and validity. The last cell must parse as a bool, for example "True" as
        /// written by bool.ToString. A missing sheet gives null, and fewer than six cells throws.
        /// </summary>
        public static TriggerData ReadTriggerData(ExcelWorkbook workBook)
        {
            if (!workBook.Sheets.ContainsKey("SEQUENCE TRIGGER"))
                return null;
            var cells = workBook.Sheets["SEQUENCE TRIGGER"].Rows[0].Cells;
            return new TriggerData(cells[0], cells[1], cells[2], cells[3], cells[4], Convert.ToBoolean(cells[5]));
        }

        /// <summary>
        /// Start and end rows are never empty. Any other row is skipped on export when its address
        /// and name are both empty and its raw time text is exactly "00:00:00.00". A row with time
        /// "00:00:01.00" and no name is still exported.
        /// </summary>
        private static bool IsRowEmpty(SequenceGridRow gridObject, IList<string> attribs)
        {
            if (gridObject == null)
                return false;
            if (gridObject.IsStartRow)
                return false;
            if (gridObject.IsEndRow)
                return false;
            var address = ReadStringAttribSave(gridObject, attribs[2]);
            var name = ReadStringAttribSave(gridObject, attribs[1]);
            var time = ReadStringAttribSave(gridObject, attribs[0]);
            return string.IsNullOrEmpty(address) && string.IsNullOrEmpty(name) && time == "00:00:00.00";
        }

        /// <summary>
        /// The workbook helper writes the file through the callback, with the command processor
        /// passed along. The returned bool is whatever WriteToFile reports.
        /// </summary>
        public static bool ExportToExcel(ExcelExportData exportData, string fileName,
            IDlcManager dlc, ICoreObject sequence)
        {
            var attribList = GetAttribList();
            return Ioc.Resolve<Excel>()
                .WriteToFile(fileName, wb => ExportCallback(wb, exportData, fileName, dlc, sequence, attribList),
                    dlc.Get<ICommandProcessor>());
        }

        /// <summary>
        /// Each exported row gets eight cells: time, name, address, format, action, action
        /// parameter, comment and row state. The trigger and default-interval sheets are added
        /// before Save, so they are included in the saved file.
        /// </summary>
        private static CommandResult ExportCallback(IWorkbook workBook
            ,ExcelExportData exportData, string fileName, IDlcManager dlc, ICoreObject sequence,
            IList<string> attribs)
        {
            var worksheet = workBook.CreateWorksheet("SEQUENCE TABLE");
            workBook.AddSheet(worksheet);
            foreach (var gridRow in exportData.SequenceRows)
            {
                if (IsRowEmpty(gridRow, attribs))
                    continue;

                var row = workBook.CreateRow();
                var cell1 = workBook.CreateCell();
                cell1.Text = ReadStringAttribSave(gridRow, attribs[0], sequence);
                row.AddCell(cell1);
                var cell2 = workBook.CreateCell();
                cell2.Text = ReadStringAttribSave(gridRow, attribs[1]);
                row.AddCell(cell2);
                var cell3 = workBook.CreateCell();
                cell3.Text = ReadStringAttribSave(gridRow, attribs[2]);
                row.AddCell(cell3);
                var cell5 = workBook.CreateCell();
                cell5.Text = ReadAttribSave(gridRow, attribs[3], dlc);
                row.AddCell(cell5);
                var cell6 = workBook.CreateCell();
                cell6.Text = ReadStringAttribSave(gridRow, attribs[4]);
                row.AddCell(cell6);
                var cell7 = workBook.CreateCell();
                cell7.Text = ReadStringAttribSave(gridRow, attribs[5]);
                row.AddCell(cell7);
                var cell8 = workBook.CreateCell();
                cell8.Text = ReadStringAttribSave(gridRow, attribs[6]);
                row.AddCell(cell8);
                var cell9 = workBook.CreateCell();
                cell9.Text = ReadStringRowState(gridRow);
                row.AddCell(cell9);
                worksheet.AddRow(row);
            }

            ExportTrigger(exportData.TriggerData, workBook);
            ExportDefaultInterval(exportData.DefaultInterval, workBook);
            workBook.Save(fileName);
            return new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// No sheet is written for an empty interval, and ReadDefaultInterval then returns "".
        /// </summary>
        private static void ExportDefaultInterval(string data, IWorkbook workBook)
        {
            if (string.IsNullOrEmpty(data))
                return;
            if (workBook == null)
                return;
            var worksheet = workBook.CreateWorksheet("SEQUENCE DEFAULTINTERVAL");
            workBook.AddSheet(worksheet);
            var row = workBook.CreateRow();
            var cell = workBook.CreateCell();
            cell.Text = data;
            row.AddCell(cell);
            worksheet.AddRow(row);
        }

        /// <summary>
        /// One row of six cells, in the order ReadTriggerData reads them back; validity is written
        /// as bool text.
        /// </summary>
        private static void ExportTrigger(ITriggerData triggerData, IWorkbook workBook)
        {
            if (triggerData == null)
                return;
            if (workBook == null)
                return;
            var worksheet = workBook.CreateWorksheet("SEQUENCE TRIGGER");
            workBook.AddSheet(worksheet);
            var row = workBook.CreateRow();
            var cell1 = workBook.CreateCell();
            cell1.Text = triggerData.TagName;
            row.AddCell(cell1);
            var cell2 = workBook.CreateCell();
            cell2.Text = triggerData.TagAddress;
            row.AddCell(cell2);
            var cell3 = workBook.CreateCell();
            cell3.Text = triggerData.Datatype;
            row.AddCell(cell3);
            var cell4 = workBook.CreateCell();
            cell4.Text = triggerData.Value;
            row.AddCell(cell4);
            var cell5 = workBook.CreateCell();
            cell5.Text = triggerData.Event;
            row.AddCell(cell5);
            var cell6 = workBook.CreateCell();
            cell6.Text = triggerData.IsTriggerValid.ToString();
            row.AddCell(cell6);
            worksheet.AddRow(row);
        }
    }
}
