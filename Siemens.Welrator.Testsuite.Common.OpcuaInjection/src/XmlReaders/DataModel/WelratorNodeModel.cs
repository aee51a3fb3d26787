/*
 * Node model that links upward: it keeps its parent's id in ParentId rather than a list of child
 * ids. All other values pass unchanged to the base model.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.DataModel
{
    using System.Collections.Generic;
    using Common.OpcuaInjection.Interfaces;

    internal class WelratorNodeModel : OpcuaNodeModel
    {
        public WelratorNodeModel(
            string nodeId,
            string displayName,
            string dataType,
            bool isUaVariable,
            string accessLevel,
            string arrayDimensions,
            string valueRank,
            string parentId,
            IEnumerable<INodeDescription> descriptions,
            string typeDefinition)
            : base(nodeId, displayName, dataType, isUaVariable, accessLevel, arrayDimensions, valueRank, descriptions, typeDefinition)
        {
            this.ParentId = parentId;
        }

        public string ParentId { get; }
    }
}
