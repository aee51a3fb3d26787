/*
 * Outcomes of SetValues; Success is 1, so 0, the default, names no result and the rest run from 2
 * to 7.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public enum SetValueResult
    {
        Success = 1,
        AddressOutOfRange,
        AddressPartiallyOutOfRange,
        BitValueOutOfRange,
        ServiceNotConnected,
        SetTagValueError,
        SetTagValueWarning
    }
}
