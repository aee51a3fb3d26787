/*
 * Node model for user-defined files that records links downward: ChildrenId lists the ids of
 * referenced child nodes and starts empty. HasChildren changes only through SetHasChildren, which
 * the reader calls while filling ChildrenId, so the two stay in step.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.DataModel
{
    using System.Collections.Generic;
    using Common.OpcuaInjection.Interfaces;

    internal class UserDefinedNodeModel : OpcuaNodeModel
    {
        public UserDefinedNodeModel(
            string nodeId,
            string displayName,
            string dataType,
            bool isUaVariable,
            string accessLevel,
            string arrayDimensions,
            string valueRank,
            IEnumerable<INodeDescription> descriptions,
            string typeDefinition)
            : base(nodeId, displayName, dataType, isUaVariable, accessLevel, arrayDimensions, valueRank, descriptions, typeDefinition)
        {
            this.ChildrenId = new List<string>();
        }

        internal bool HasChildren { get; private set; }

        internal List<string> ChildrenId { get; }

        internal void SetHasChildren(bool hasChildren)
        {
            this.HasChildren = hasChildren;
        }
    }
}
