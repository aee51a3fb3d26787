using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Represents the opcua corresponding node
    /// <remarks>There are different node types which solely depends on the underlying data types and their properties</remarks>
    /// </summary>
    public interface INode
    {
        /// <summary>
        /// Complete Node Id of Node
        /// </summary>
        string NodeId { get; }

        /// <summary>
        /// Display Name of Node
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the access level of node
        /// </summary>
        AccessLevel AccessLevel { get; }

        /// <summary>
        /// Gets the node type
        /// @see <see cref="NodeType"/>
        /// </summary>
        INodeType NodeType { get; }

        /// <summary>
        /// Gets the node description in different languages
        /// <remarks>It is <see cref="IEnumerable{T}"/> no matter if the underlying data is a <see cref="ICollection{T}"/> because we should not give right to the consumer to modify
        /// the inside of object</remarks>
        /// </summary>
        IEnumerable<INodeDescription> Descriptions { get; }

        /// <summary>
        /// Gets the child nodes.
        /// <remarks>It is <see cref="ICollection{T}"/> because we should give right to the consumer to modify
        /// the inside of object</remarks>
        /// </summary>
        ICollection<INode> Children { get; }
    }
}
