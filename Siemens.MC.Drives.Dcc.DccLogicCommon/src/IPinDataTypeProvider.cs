/*
 * Builds display texts for a pin's data type from value ranges and compares values against the
 * actual type's limits.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IPinDataTypeProvider
    {
        string BuildDisplayDataType(object minimum, object maximum, bool checkOriginalRange = true);
        string BuildDisplayDataTypeFromMinMaxValue(bool checkOriginalRange = true);
        int NormalizedCompareToActualTypeMin(object value);
        int NormalizedCompareToActualTypeMax(object value);
    }
}
