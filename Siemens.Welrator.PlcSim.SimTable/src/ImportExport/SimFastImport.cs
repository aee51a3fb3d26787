/*
 * Turns mapped worksheet rows into new sim table row objects. Each sheet row gets a fresh
 * SimTableRow under the table. Each non-empty cell whose column the mapper maps to a key in
 * Setters is parsed by that setter and written onto the row as address, format, modify value,
 * comment or slider bound. Tag-name cells are skipped while the OMS session is disconnected, and
 * any exception turns the whole import into a failure with no rows.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.SimTable.Model;
using Siemens.Welrator.PlcSim.SimTable.TypeConverters;

namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    public class SimFastImport
    {
        private readonly AddressAndTagParser AddressParser;

        private readonly Dictionary<string, Action<ICoreObject, string>> Setters;

        public SimFastImport(AddressAndTagParser addressParser)
        {
            this.RegisterSingleton();
            AddressParser = addressParser;
            // Keys are mapped column ids from IWorksheetMapper.GetMappedColumn. The Name column
            // reuses the address setter but parses its text as a tag name, so a row imported by
            // name gets that tag's address.
            Setters = new Dictionary<string, Action<ICoreObject, string>>
                      {
                          { "SimTable.NameColumn", (row, value) => { SetAddress(row, value, AddressAndTagParser.ExpectedInputType.TagName); } },
                          { "SimTable.AddressColumn", (row, value) => { SetAddress(row, value); } },
                          {
                              "SimTable.FormatColumn", (row, value) =>
                                                       {
                                                           row.GetAttributes<IFormattableRow>().FormatSelection = FormatReader.ParseFormatString(value);
                                                       }
                          },
                          { "SimTable.ModifyValueColumn", SetModifyValue },
                          { "SimTable.CommentColumn", (row, value) => { row.GetAttributes<ICoreAttributes>().Comment = new CoreTextAttribute { DefaultText = value }; } },
                          { "SimTable.SliderMin", SetSliderMin },
                          { "SimTable.SliderMax", SetSliderMax },
                      };
        }

        public ImportResult AddTableRows(ICoreObject simTable, IReadOnlyList<IReadOnlyList<string>> rows, IWorksheetMapper worksheetMapper)
        {
            if (simTable == null || rows == null) return new ImportResult(SimMessageCodes.ImportExcelSucceed, null);

            // An empty sheet counts as a failed import. Afterwards only the mapper's rows are
            // read; this list serves just this check.
            if (rows.Count == 0) return new ImportResult(SimMessageCodes.ImportExcelFailed, null);

            // While the OMS session is not connected, Name cells are ignored and rows keep only
            // what the other columns supply.
            bool skipTagImport = !Ioc.Resolve<OmsSession>().IsConnected();

            try
            {
                return CreateRows(simTable, worksheetMapper, skipTagImport);
            }
            catch (Exception)
            {
                return new ImportResult(SimMessageCodes.ImportExcelFailed, null);
            }
        }

        private ImportResult CreateRows(ICoreObject table, IWorksheetMapper worksheetMapper, bool skipTagImport)
        {
            List<ICoreObject> rows = new List<ICoreObject>();

            foreach (IReadOnlyList<string> row in worksheetMapper.GetRows())
            {
                ICoreObject simRow = SimTableRow.CreateInstance(table.Context, table);

                foreach (var content in worksheetMapper.GetColumnValues(row))
                {
                    string column = worksheetMapper.GetMappedColumn(content.Name);

                    // Because && binds tighter than ||, the Name column is skipped only when
                    // skipTagImport is set. Empty cells and columns without a setter are skipped
                    // too, leaving the row's defaults.
                    if (string.IsNullOrEmpty(column) || column == "SimTable.NameColumn" && skipTagImport ||
                        simRow == null || string.IsNullOrEmpty(content.Value) || !Setters.ContainsKey(column))
                        continue;

                    Setters[column](simRow, content.Value);
                }

                // A row is added even when none of its cells set anything.
                rows.Add(simRow);
            }

            return new ImportResult(SimMessageCodes.ImportExcelSucceed, rows);
        }

        private void SetSliderMin(ICoreObject row, string value)
        {
            var range = GetRange(row);
            var obj = ConvertToValueBlob(row, value);
            range.Min = obj;
        }

        private void SetSliderMax(ICoreObject row, string value)
        {
            var range = GetRange(row);
            var obj = ConvertToValueBlob(row, value);
            range.Max = obj;
        }

        /// <summary>
        /// Slider bounds are parsed according to the row by SliderRangeConverter and stored as byte
        /// blobs.
        /// </summary>
        private static CoreBlob ConvertToValueBlob(ICoreObject row, string value)
        {
            var converter = new SliderRangeConverter(row.GetAttributes<ISimTableRow>());
            return new CoreBlob((byte[])converter.ConvertFrom(value));
        }

        private static ISliderRange GetRange(ICoreObject row)
        {
            // Passes true where the export passes false and has to handle a null result.
            return SliderUtil.GetSliderRangeObject(row, true).GetAttributes<ISliderRange>();
        }

        private IAddress ConvertToAddress(string address, AddressAndTagParser.ExpectedInputType expectedInputType)
        {
            var result = AddressParser.GetAddress(address, expectedInputType);
            // Addresses in the input area are marked peripheral before they are copied to the row.
            if (result != null && result.Area == Area.Input) result.IsPeripheral = true;

            return result;
        }

        /// <summary>
        /// Parses the text with the row's value converter in the current thread culture; a result
        /// that is not an IModify leaves the row untouched. Otherwise value and invalid-input text
        /// are both copied, and consistent modify is switched on only when that text is empty.
        /// </summary>
        private static void SetModifyValue(ICoreObject row, string value)
        {
            var bookmark = ValueConverterRedesign.GetBl(row).ConvertFrom(null, System.Threading.Thread.CurrentThread.CurrentCulture, value) as IModify;

            if (bookmark == null)
                return;
            var modifyAttr = row.GetAttributes<IModify>();

            modifyAttr.InvalidInput = bookmark.InvalidInput;
            modifyAttr.Value = bookmark.Value;
            if (!modifyAttr.InvalidInput.IsNullOrEmpty())
                return;
            row.GetAttributes<ISimTableRow>().ConsistentModifyEnabled = true;
        }

        private void SetAddress(ICoreObject row, string value, AddressAndTagParser.ExpectedInputType inputType = AddressAndTagParser.ExpectedInputType.Address)
        {
            IAddress address = ConvertToAddress(value, inputType);
            // Unparsed or invalid addresses are dropped and the row keeps its default address.
            if (address != null && address.AddressIsValid)
            {
                row.GetAttributes<IAddress>().CopyFrom(address);
            }
        }
    }
}
