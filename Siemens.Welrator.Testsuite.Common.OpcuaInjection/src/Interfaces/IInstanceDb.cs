using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Represents the node type of memory block of a function with return value(aka instance db)
    /// </summary>
    public interface IInstanceDb : INodeType
    {
        /// <summary>
        /// Display name of instance db
        /// </summary>
        string InstanceDbName { get; }
    }
}
