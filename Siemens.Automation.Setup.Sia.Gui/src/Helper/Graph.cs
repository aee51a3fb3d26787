using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Siemens.Automation.Setup.Sia.Gui.Helper
{
    /// <summary>
    /// A node holding a value.
    /// </summary>
    public class Node<T>
    {
        public Node(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }

    /// <summary>
    /// A list of nodes, searchable by value.
    /// </summary>
    public class NodeList<T> : Collection<Node<T>>
    {
        public Node<T> FindByValue(T value)
        {
            foreach (Node<T> node in Items)
            {
                if (EqualityComparer<T>.Default.Equals(node.Value, value))
                {
                    return node;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A node of a directed graph. Neighbors[i] is reached under the condition Decision[i]
    /// (null: no condition).
    /// </summary>
    public class GraphNode<T> : Node<T>
    {
        private readonly NodeList<T> m_Neighbors = new NodeList<T>();
        private readonly List<WorkflowDecision> m_Decision = new List<WorkflowDecision>();

        public GraphNode(T value) : base(value)
        {
        }

        public NodeList<T> Neighbors
        {
            get { return m_Neighbors; }
        }

        public List<WorkflowDecision> Decision
        {
            get { return m_Decision; }
        }
    }

    /// <summary>
    /// A directed graph whose edges carry the decision that selects them.
    /// </summary>
    public class Graph<T>
    {
        private readonly NodeList<T> m_Nodes = new NodeList<T>();

        public NodeList<T> Nodes
        {
            get { return m_Nodes; }
        }

        public GraphNode<T> AddNode(T value)
        {
            GraphNode<T> node = (GraphNode<T>)m_Nodes.FindByValue(value);
            if (node == null)
            {
                node = new GraphNode<T>(value);
                m_Nodes.Add(node);
            }
            return node;
        }

        public void AddDirectedEdge(T from, T to)
        {
            AddDirectedEdge(from, to, null);
        }

        public void AddDirectedEdge(T from, T to, WorkflowDecision decision)
        {
            GraphNode<T> fromNode = AddNode(from);
            fromNode.Neighbors.Add(AddNode(to));
            fromNode.Decision.Add(decision);
        }

        /// <summary>
        /// Puts "to" between "from" and the neighbor that "from" reaches under the same decision;
        /// without such an edge, "to" is added as a new neighbor of "from".
        /// </summary>
        public void InsertDirectedEdge(T from, T to, WorkflowDecision decision)
        {
            GraphNode<T> fromNode = AddNode(from);
            GraphNode<T> toNode = AddNode(to);
            for (int i = 0; i < fromNode.Neighbors.Count; i++)
            {
                WorkflowDecision existing = fromNode.Decision[i];
                bool same = existing == null
                    ? decision == null
                    : decision != null && existing.WorkflowType == decision.WorkflowType && existing.WorkflowEventType == decision.WorkflowEventType;
                if (same || (fromNode.Neighbors.Count == 1 && existing == null))
                {
                    GraphNode<T> successor = (GraphNode<T>)fromNode.Neighbors[i];
                    fromNode.Neighbors[i] = toNode;
                    fromNode.Decision[i] = decision;
                    toNode.Neighbors.Add(successor);
                    toNode.Decision.Add(decision);
                    return;
                }
            }
            fromNode.Neighbors.Add(toNode);
            fromNode.Decision.Add(decision);
        }
    }
}
