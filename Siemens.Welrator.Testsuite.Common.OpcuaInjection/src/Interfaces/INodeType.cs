using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// This <see cref="INodeType"/> is the base type for all the supported <see cref="INode"/> in opcua injection.
    /// <para>This gives the main information about the <see cref="INode"/></para>
    /// </summary>
    public interface INodeType
    {
        /// <summary>
        /// Get the object type of <see cref="INode"/> <see cref="ObjectType"/>.
        /// </summary>
        ObjectType ObjectType { get; }

        /// <summary>
        /// Gets the data type of <see cref="INode"/> <see cref="DataType"/>
        /// <remarks>This <see cref="DataType"/> may or may not have actual value and consumer has to check null for legit values.</remarks>
        /// </summary>
        DataType DataType { get; }
    }
}
