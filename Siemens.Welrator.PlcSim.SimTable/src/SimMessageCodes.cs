/*
 * Result codes for Excel import and export, including format and row count failures.
 */
namespace Siemens.Welrator.PlcSim.SimTable
{
    public enum SimMessageCodes
    {
        ExportExcelFailed,
        ImportExcelFailed,
        ImportExcelFailedOfWrongRowCount,
        ExportExcelSucceed,
        ImportExcelSucceed,
        WrongFormat,
        ImportExcelWithErrors
    }
}
