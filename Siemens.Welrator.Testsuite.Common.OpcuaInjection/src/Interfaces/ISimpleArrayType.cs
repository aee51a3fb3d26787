using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Represents an Array type
    /// </summary>
    public interface ISimpleArrayType : INodeType
    {
        /// <summary>
        /// Gets the <see cref="DataType"/> of element inside the array
        /// </summary>
        DataType ArrayDataType { get; }

        /// <summary>
        /// The bounded array size representation
        /// ex : [x:y] x is 0 and y is 11 for array with 12 elements
        /// </summary>
        string ArrayDimensions { get; }

        /// <summary>
        /// This property is used to identify the dimension of array
        /// ex: ValueRank #1 and Dimenson is with and height = 0, 12 then it's array in 1 direction with 12 elements
        /// </summary>
        int ValueRank { get; }
    }
}
