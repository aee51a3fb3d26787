using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Represents the instance db type
    /// </summary>
    public interface IInstanceDbType : INodeType
    {
        /// <summary>
        /// The display name of instance db
        /// </summary>
        string InstanceDbName { get; }
    }
}
