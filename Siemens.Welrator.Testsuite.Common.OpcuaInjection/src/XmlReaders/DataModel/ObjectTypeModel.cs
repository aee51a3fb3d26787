/*
 * Pairs a node id with a display name for an object type; both values are stored unchecked.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.DataModel
{
    internal class ObjectTypeModel
    {
        public ObjectTypeModel(string nodeId, string displayName)
        {
            this.NodeId = nodeId;
            this.DisplayName = displayName;
        }

        public string NodeId { get; }

        public string DisplayName { get; }
    }
}
