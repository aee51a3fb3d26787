using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Represents the composite data type
    /// </summary>
    public interface ICompositeType : INodeType
    {
        /// <summary>
        /// The display name of user defined type
        /// <remarks>This can be null if it's not available</remarks>
        /// </summary>
        string DataTypeName { get; }
    }
}
