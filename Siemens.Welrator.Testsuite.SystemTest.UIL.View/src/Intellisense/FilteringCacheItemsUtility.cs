/*
 * Narrows cached nodes to the candidates for the part of a dotted symbol being typed. With a
 * single-level symbol, every cached node is returned. Otherwise the first part picks a root node
 * by name, and NavigateChildrenData walks down the following parts. It leaves the children of the
 * node named by the second-to-last part in m_AvailableNodeList.
 */
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    internal class FilteringCacheItemsUtility
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilteringCacheItemsUtility"/> class.
        /// </summary>
        internal FilteringCacheItemsUtility(AutoCompletionInput input, ICollection<INode> nodes)
        {
            m_AutoCompletionInput = input;
            m_CacheNodes = nodes;
        }

        /// <summary>
        /// Get the node data for intellisence.
        /// </summary>
        /// <returns>Filltered node list.</returns>
        internal ICollection<INode> GetNodeDataForIntellisence()
        {
            string parentString = string.Empty;

            if (m_AutoCompletionInput.Symbolic.Level > 1)
            {
                parentString = m_AutoCompletionInput.Symbolic.Parts.First.Identifier;
            }

            if (string.IsNullOrEmpty(parentString))
            {
                return m_CacheNodes;
            }

            // Names are compared case-insensitively with the invariant culture. When no root
            // matches, m_AvailableNodeList is returned as it stands, which is empty on a fresh
            // instance.
            List<INode> filtteredNodeData = m_CacheNodes.Where(node => node.DisplayName.Equals(parentString, System.StringComparison.InvariantCultureIgnoreCase)).ToList();
            if (filtteredNodeData.Count == 0)
            {
                return m_AvailableNodeList;
            }
            NavigateChildrenData(filtteredNodeData.FirstOrDefault(), 0);
            return m_AvailableNodeList;
        }

        /// <summary>
        /// Navigates the children data.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="i">The i.</param>
        private void NavigateChildrenData(INode node, int i)
        {
            // The walk stops at the second-to-last part. For Motor.Speed.x (three parts), it
            // starts at Motor with i 0 and moves to the child Speed with i 1. Since 1 equals 3 -
            // 2, it returns Speed's children as the candidates for x.
            if (i == (m_AutoCompletionInput.Symbolic.Parts.Count - 2))
            {
                if (node.DisplayName.Equals(m_AutoCompletionInput.Symbolic.Parts[i].Identifier, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    m_AvailableNodeList.Clear();
                    m_AvailableNodeList = node.Children;
                }
            }
            else
            {
                i++;
                string indentifier = m_AutoCompletionInput.Symbolic.Parts[i].Identifier;
                if (node == null)
                {
                    return;
                }
                // When no child matches the next part, the walk ends and m_AvailableNodeList is
                // left unchanged.
                foreach (INode childNode in node.Children)
                {
                    if (indentifier.Equals(childNode.DisplayName, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        NavigateChildrenData(childNode, i);
                        break;
                    }
                }
            }
        }

        #region Private data members

        private readonly AutoCompletionInput m_AutoCompletionInput;
        private readonly ICollection<INode> m_CacheNodes;
        private ICollection<INode> m_AvailableNodeList = new List<INode>();

        #endregion Private data members
    }
}
