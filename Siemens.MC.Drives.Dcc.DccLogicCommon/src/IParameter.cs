/*
 * Contract for a drive parameter bound to a pin, with number, BICO flag, direction, data type,
 * value, limits and default.
 */
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IParameter : IDccObject
    {
        IPin AssociatedPin { get; }
        ushort ParameterNumber { get; set; }
        bool IsBico { get; set; }
        bool IsInput { get; }
        DccDataType DataType { get; }
        object Value { get; set; }
        object MinValue { get; }
        object MaxValue { get; }
        object DefaultValue { get; set; }
    }
}
