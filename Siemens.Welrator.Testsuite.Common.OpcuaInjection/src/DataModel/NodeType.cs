/*
 * Pairs an object type with a data type. The one-argument constructor fills in DataType.InstanceDb
 * as the default data type.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    using Common.OpcuaInjection.Interfaces;
    using Resources.DataType;

    public class NodeType : INodeType
    {
        public NodeType(ObjectType objectType)
            : this(objectType, DataType.InstanceDb)
        {
        }

        public NodeType(ObjectType objectType, DataType dataType)
        {
            this.ObjectType = objectType;
            this.DataType = dataType;
        }

        public ObjectType ObjectType { get; }

        public DataType DataType { get; }
    }
}
