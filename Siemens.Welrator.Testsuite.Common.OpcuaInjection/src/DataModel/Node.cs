/*
 * Describes one node of the loaded tree. All values are fixed at construction except Children,
 * which starts as an empty list and is filled afterwards while the hierarchy is built.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    using System;
    using System.Collections.Generic;
    using Common.OpcuaInjection.Interfaces;

    internal class Node : INode
    {
        public Node(string nodeId, string displayName, INodeType nodeType, AccessLevel accessLevel, IEnumerable<INodeDescription> descriptions)
        {
            if (string.IsNullOrEmpty(nodeId))
            {
                throw new ArgumentNullException(nameof(nodeId));
            }

            if (string.IsNullOrEmpty(displayName))
            {
                throw new ArgumentNullException(nameof(displayName));
            }

            this.NodeId = nodeId;
            this.DisplayName = displayName;
            this.AccessLevel = accessLevel;
            // The sequence is kept as passed, not copied, so an empty sequence is accepted while
            // null throws.
            this.Descriptions = descriptions ?? throw new ArgumentNullException(nameof(descriptions));
            this.NodeType = nodeType ?? throw new ArgumentNullException(nameof(nodeType));
            // Each node owns its own list, and CreateNode in the reader adds validated children
            // here depth first.
            this.Children = new List<INode>();
        }

        public string NodeId { get; }

        public string DisplayName { get; }

        public AccessLevel AccessLevel { get; }

        public INodeType NodeType { get; }

        public ICollection<INode> Children { get; }

        public IEnumerable<INodeDescription> Descriptions { get; }
    }
}
