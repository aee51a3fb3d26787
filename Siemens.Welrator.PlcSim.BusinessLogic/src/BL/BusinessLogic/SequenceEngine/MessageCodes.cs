/*
 * Result codes for sequence-engine operations, covering validation failures, run state, and Excel
 * and trace import/export outcomes. No values are set, so Successful is 0, FileInUse is 24, and
 * inserting a member renumbers every later one.
 */
namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine
{
    public enum MessageCodes
    {
        Successful,
        Offline,
        InvalidTime,
        InvalidRow,
        RunningSequence,
        AddressOverlap,
        FrequencyInvalid,
        StopTimeInvalid,
        RepeatTimeInvalid,
        ExportExcelFailed,
        ImportExcelFailed,
        ImportExcelFailedOfWrongRowCount,
        ExportExcelSucceed,
        ImportExcelSucceed,
        WrongFormat,
        ImportExcelWithErrors,
        ImportTraceFailed,
        ImportTraceInvalidAddress,
        ImportTraceWithErrors,
        ImportTraceSucceeded,
        TriggerConditionNotAvailable,
        TriggerIsInvalid,
        NoEnabledActionSteps,
        EditorCanNotBeClosed,
        FileInUse,
    }
}
