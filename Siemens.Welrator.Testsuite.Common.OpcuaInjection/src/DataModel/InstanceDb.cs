/*
 * Describes an instance DB object. ObjectType and DataType are both fixed to InstanceDb, and only
 * the name varies; the name is stored without any check, so null is accepted.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    using Common.OpcuaInjection.Interfaces;
    using Resources.DataType;

    internal class InstanceDb : IInstanceDb
    {
        public InstanceDb(string instanceDbName)
        {
            this.InstanceDbName = instanceDbName;
            this.ObjectType = ObjectType.InstanceDb;
            this.DataType = DataType.InstanceDb;
        }

        public string InstanceDbName { get; }

        public ObjectType ObjectType { get; }

        public DataType DataType { get; }
    }
}
