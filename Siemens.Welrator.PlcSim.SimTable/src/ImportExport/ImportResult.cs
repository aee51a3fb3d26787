/*
 * Carries the outcome of an import: a message code plus the rows that were created.
 */
namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.Common;
    public class ImportResult
    {
        public ImportResult(SimMessageCodes resultCode, IEnumerable<ICoreObject> importedRows = null)
        {
            ResultCode = resultCode;
            // A null row list becomes an empty list, so callers can enumerate ImportedRows without
            // checking for null.
            ImportedRows = importedRows ?? new List<ICoreObject>();
        }

        public SimMessageCodes ResultCode { get; }

        public IEnumerable<ICoreObject> ImportedRows { get; }
    }
}
