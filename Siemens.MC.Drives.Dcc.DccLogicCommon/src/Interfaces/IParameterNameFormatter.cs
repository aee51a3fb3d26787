/*
 * Builds parameter display texts, BICO prefixes and identifiers from a pin's BICO flag, data type
 * and direction.
 */
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces
{
    public interface IParameterNameFormatter
    {
        string FormatParameterText(bool isPinBico, DccDataType pinDataType, bool isPinInput, ushort? parameterNumber);
        string GetBicoPrefix(bool isPinBico, DccDataType pinDataType, bool isPinInput);
        string GetParameterIdentifier(bool isPinBico, bool isPinInput, ushort parameterNumber);
    }
}
