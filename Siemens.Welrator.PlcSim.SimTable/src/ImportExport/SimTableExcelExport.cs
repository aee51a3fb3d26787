/*
 * Writes every row of a sim table into an Excel workbook with one sheet named SIM TABLE, a name
 * SimTableExcelImport recognizes. Write hands HandleExport to Excel.WriteToFile as a callback,
 * together with the table's command processor. HandleExport turns each linked row into cell
 * strings through GetRowValues and saves the workbook.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DataExchange;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.SimTable.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.SimTable.TypeConverters;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    /// <summary>
    /// Holds a read sheet's name and cell text: rows in sheet order, each inner list holding one
    /// row's cells from left to right.
    /// </summary>
    class Worksheet
    {
        public readonly IReadOnlyList<IReadOnlyList<string>> Content;
        public readonly string Name;

        public Worksheet(string name, List<List<string>> content)
        {
            Name = name;
            Content = content;
        }
    }

    class SimTableExcelExport
    {
        readonly Excel Excel;
        readonly FormatSupport FormatSupport;

        public SimTableExcelExport(Excel excel, FormatSupport formatSupport)
        {
            this.RegisterSingleton();
            Excel = excel;
            FormatSupport = formatSupport;
        }

        public bool Write(ICoreObject simTable, string fileName)
        {
            var commandDelegate = new System.Func<IWorkbook, CommandResult>(workBook => HandleExport(simTable, fileName, workBook));

            var dlc = simTable.GetDlc<ICommandProcessor>();
            return Excel.WriteToFile(fileName, commandDelegate, dlc);
        }

        CommandResult HandleExport(ICoreObject simTable, string fileName, IWorkbook workBook)
        {
            // The row collection is disposed when this block ends, and the Select below is lazy,
            // so the rows must be enumerated inside the block.
            using (var rows = simTable.GetLinkedObjects(BL.ObjectModel.Model.SimTable.Rows))
            {
                IEnumerable<List<string>> content = rows.OfType<ICoreObject>().Select(GetRowValues);

                var worksheet = workBook.CreateWorksheet("SIM TABLE");
                workBook.AddSheet(worksheet);

                foreach (List<string> row in content)
                {
                    var excelRow = workBook.CreateRow();
                    foreach (string column in row)
                    {
                        var cell = workBook.CreateCell();
                        cell.Text = column;
                        excelRow.AddCell(cell);
                    }

                    worksheet.AddRow(excelRow);
                }

                workBook.Save(fileName);

                return new CommandResult(CommandReturnCodes.Ok);
            }
        }

        /// <summary>
        /// Column layout (the import's SimTableIds.Columns): 0 name, 1 address, 2 format, 3 blank (value),
        /// 4-11 blank (bits 0-7), 12 modify, 13 modify enabled, 14 blank, 15 comment, 16 slider min,
        /// 17 slider max.
        /// </summary>
        List<string> GetRowValues(ICoreObject row)
        {
            List<string> columns = new List<string>();

            string name = GetAdapterValue(NameAdapter.GetBl(row));
            columns.Add(name);

            string address = GetAdapterValue(AddressAdapter.GetBl(row));
            columns.Add(address);

            // The format cell holds the text of the display format's entry in the FormatSupport
            // table.
            var formats = FormatSupport.GetAllFormats();
            Format displayFormat = (Format)FormatAdapter.GetBl(row).PropertyValue;
            columns.Add(formats[displayFormat].ToString());

            // One blank for the value column plus eight for bits 0 to 7 keeps modify at index 12.
            columns.Add("");

            columns.AddRange(Enumerable.Repeat("", 8));

            string modify = GetAdapterValue(ModifyAdapter.GetBl(row));
            columns.Add(modify);

            string modifyEnabled = GetAdapterValue(ModifyEnabledAdapter.GetBl(row));
            columns.Add(modifyEnabled);
            columns.Add("");

            // A single adapter from the container is rebound to each row with SetCoreObject, so it
            // must be set before it is read.
            SimTableCommentAdapter simTableCommentAdapter = Ioc.Resolve<SimTableCommentAdapter>();
            simTableCommentAdapter.SetCoreObject(row);
            columns.Add(GetAdapterValue(simTableCommentAdapter));

            ICoreObject sliderRange = SliderUtil.GetSliderRangeObject(row, false);
            // Without a slider range object the row ends with one empty cell in place of min and
            // max.
            if (sliderRange == null)
            {
                columns.Add("");
                return columns;
            }

            SliderRangeConverter converter = new SliderRangeConverter(row.GetAttributes<ISimTableRow>());
            ISliderRange sliderRangeAttr = sliderRange.GetAttributes<ISliderRange>();

            // Stored bounds are byte blobs that the row's converter turns back into text; a
            // missing bound becomes an empty cell.
            string min = sliderRangeAttr.Min == null ? "" : converter.ConvertToString(sliderRangeAttr.Min.ReadToArray());
            string max = sliderRangeAttr.Max == null ? "" : converter.ConvertToString(sliderRangeAttr.Max.ReadToArray());

            columns.Add(min);
            columns.Add(max);

            return columns;
        }

        static string GetAdapterValue(Automation.Basics.DataBinding.IPropertyAdapter adapter)
        {
            // Without a type converter the value's ToString is used, and a null value yields null.
            if (adapter.TypeConverter == null) return adapter.PropertyValue?.ToString();

            return adapter.TypeConverter.ConvertToString(adapter.PropertyValue);
        }
    }
}
