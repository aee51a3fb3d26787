/*
 * Type descriptor for pins, giving data type, limits and default.
 */
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IPinType : IDccObject
    {
        object MinValue { get; }
        object MaxValue { get; }
        object DefaultValue { get; }
        DccDataType DataType { get; }
    }
}
