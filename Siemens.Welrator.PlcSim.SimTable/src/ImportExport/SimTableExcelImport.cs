/*
 * Imports an Excel file the user picks into a sim table. Read asks for a file, then runs Import
 * behind a progress window and busy cursor, and finally shows the result message. Import reads one
 * sheet, preferring PLC Tags over SIM TABLE, and picks a worksheet mapper by that sheet's name. It
 * then hands the cell text to SimFastImport.AddTableRows, which creates the rows. An unreadable
 * file or one with neither sheet yields WrongFormat.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DataExchange;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.Common.UI;
using ProgressWindow = Siemens.Welrator.PlcSim.Common.UI.ProgressWindow;
using Siemens.Welrator.PlcSim.Common.Util;

namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    public class SimTableExcelImport
    {
        const string TagSheetName = "PLC Tags";
        const string SimTableSheetName = "SIM TABLE";

        public SimTableExcelImport()
        {
            this.RegisterSingleton();
        }

        public ImportResult Read(ICoreObject simTable)
        {
            // A cancelled dialog or empty path returns a failed result at once, before the
            // displayer shows any message.
            if (!Ioc.Resolve<ExcelFileDialog>().ShowOpenFileDialog(out var filePath) || string.IsNullOrEmpty(filePath))
                return new ImportResult(SimMessageCodes.ImportExcelFailed, null);

            ImportResult resultCode;

            // The progress window and busy cursor are disposed before the result message appears.
            using (CreateImportProgressWindow(filePath, simTable.WorkingContext))
            {
                using (new BusyCursor())
                {
                    resultCode = Import(simTable, filePath);
                }
            }

            SimTableInfoDisplayer displayer = new SimTableInfoDisplayer(simTable.GetDlc<IFeedbackService>());
            displayer.DisplayInfoMessage(resultCode.ResultCode);

            return resultCode;
        }

        ImportResult Import(ICoreObject simTable, string fileName)
        {
            Worksheet worksheet = ReadWorksheet(fileName, simTable);
            if (worksheet == null) return new ImportResult(SimMessageCodes.WrongFormat, null);

            IWorksheetMapper worksheetMapper = null;
            // A sheet name other than the two known ones leaves the mapper null.
            switch (worksheet.Name)
            {
                case SimTableSheetName:
                    worksheetMapper = new SimTableWorksheetMapper(worksheet);
                    break;

                case TagSheetName:
                    worksheetMapper = new TagTableWorksheetMapper(worksheet);
                    break;
            }

            return Ioc.Resolve<SimFastImport>().AddTableRows(simTable, worksheet.Content, worksheetMapper);
        }

        /// <summary>
        /// Caption, core text and progress text come from resources, and the progress text is given
        /// the file name. The window is begun here and disposed by the caller's using block.
        /// </summary>
        ProgressWindow CreateImportProgressWindow(string fileName, Automation.Basics.IWorkingContext wc)
        {
            ProgressWindow progressWindow = new ProgressWindow();
            progressWindow.Init(wc, MultiLingual.Load(() => ProgressWindowResources.ImportCaption),
                MultiLingual.Load(() => ProgressWindowResources.ExcelImportCoreText), MultiLingual.Load(() => ProgressWindowResources.ImportProgressText, Automation.Basics.MultilingualTextFactory.CreateStringBased(fileName)));

            progressWindow.Begin();
            return progressWindow;
        }

        Worksheet ReadWorksheet(string fileName, ICoreObject coreObject)
        {
            // Set inside the callback and read after ReadFromFile returns, so the worksheet
            // carries the name of the sheet actually read.
            string sheetName = null;
            try
            {
                var callBack = new System.Func<IWorkbook, CommandResult>(workBook =>
                                                                         {
                                                                             workBook.Load(fileName);

                                                                             // When a file holds both sheets, PLC Tags wins.
                                                                             if (workBook.SheetNames.Contains(TagSheetName))
                                                                             {
                                                                                 sheetName = TagSheetName;
                                                                             }
                                                                             else if (workBook.SheetNames.Contains(SimTableSheetName))
                                                                             {
                                                                                 sheetName = SimTableSheetName;
                                                                             }

                                                                             if (sheetName == null) return new CommandResult(CommandReturnCodes.DataFormatError);

                                                                             var worksheet = workBook[sheetName];

                                                                             if (worksheet == null) return new CommandResult(CommandReturnCodes.DataFormatError);

                                                                             List<List<string>> data = new List<List<string>>();

                                                                             foreach (IRow row in worksheet)
                                                                             {
                                                                                 List<string> dataRow = new List<string>();
                                                                                 // The row is added before the null check, so an
                                                                                 // empty row still takes its place and later rows
                                                                                 // stay aligned with the sheet.
                                                                                 data.Add(dataRow);

                                                                                 if (row == null) continue;
                                                                                 foreach (var cell in row)
                                                                                 {
                                                                                     // Null cells become empty strings, keeping each
                                                                                     // value under its column.
                                                                                     dataRow.Add(cell != null ? cell.Text : string.Empty);
                                                                                 }
                                                                             }

                                                                             return new CommandResult(CommandReturnCodes.Ok, data);
                                                                         });

                // ReadFromFile runs the callback with the table's command processor, and its
                // result is cast to the row data list.
                var result = Ioc.Resolve<Excel>().ReadFromFile(fileName, callBack, coreObject.GetDlc<ICommandProcessor>());
                var content = (List<List<string>>)result;

                return new Worksheet(sheetName, content);
            }
            catch
            {
            }

            // Any exception while loading, reading or casting is swallowed and null is returned,
            // which Import reports as WrongFormat.
            return null;
        }
    }
}
