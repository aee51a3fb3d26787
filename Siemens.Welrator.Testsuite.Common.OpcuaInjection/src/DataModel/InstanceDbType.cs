/*
 * Has the same shape as InstanceDb but marks a variable holding an instance DB. ObjectType is
 * InstanceDbVariable while DataType stays InstanceDb, and the name is not checked.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    using Common.OpcuaInjection.Interfaces;
    using Resources.DataType;

    internal class InstanceDbType : IInstanceDbType
    {
        public InstanceDbType(string instanceDbName)
        {
            this.InstanceDbName = instanceDbName;
            this.ObjectType = ObjectType.InstanceDbVariable;
            this.DataType = DataType.InstanceDb;
        }

        public ObjectType ObjectType { get; }

        public DataType DataType { get; }

        public string InstanceDbName { get; }
    }
}
