/*
 * Builds the candidate lists the completion contexts show: section keywords, assert method names
 * with or without an 'ASSERT.' prefix, WAIT items, and the alias variables declared in the
 * editor's VAR section. Alias entries are read from the tree of the editor logic held in
 * m_EditorLogic. For each complete alias, the type text is parsed into symbolic parts, those parts
 * are matched level by level against the OPC UA nodes of the selected scope's testcase, and the
 * found node's type is mapped to a display string. All lists except the two WAIT lists are ordered
 * by display name.
 */
#region Namespaces

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.DataAccess;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    internal class IntellisenseDataProvider
    {
        #region Fields

        private readonly SystemTestLogic m_EditorLogic;

        /// <summary>
        /// GetSectionKeywordCollection offers these in the order END_STEP, END_VAR, STEP, VAR.
        /// </summary>
        private readonly string[] m_Keywords =
        {
            "VAR",
            "END_VAR",
            "STEP",
            "END_STEP"
        };

       /// <summary>
       /// Method names shared by GetAssertMethodsCollection, which uses them bare, and
       /// GetAssertWithMethodNameCollection, which prefixes them with 'ASSERT.'.
       /// </summary>
       private readonly string[] AssertMethods =
        {
            "Equal",
            "NotEqual",
            "GreaterThan",
            "GreaterThanOrEqual",
            "LessThan",
            "LessThanOrEqual",
            "InRange"
        };

        #endregion

        #region ctor/dtor

        internal IntellisenseDataProvider(SystemTestLogic logic)
        {
            m_EditorLogic = logic;
        }
        #endregion

        #region Methods

        internal IEnumerable<IDataAccess> GetSectionKeywordCollection()
        {
            // ToList materialises the sorted items, so callers receive a fixed list.
            return m_Keywords.Select(
                keyword => new DataAccess(keyword, StringResources.Editor.Intellisense_Keyword, string.Empty)).Cast
                <IDataAccess>().OrderBy(x => x.DisplayName).ToList();
        }

        internal IEnumerable<IDataAccess> GetAliasVariablesCollection()
        {
            var result = new List<IDataAccess>();
            var varSectionNode = GetVarSectionNode();
            if (varSectionNode == null)
            {
                return result;
            }

            // Walks only the direct children of the VAR section, skipping whitespace siblings.
            // Children that are not alias statements are ignored.
            for (var alias = varSectionNode.FirstChild as PLINode; alias != null; alias = alias.NextNonWhitespaceSib)
            {
                var aliasNode = alias as StatementAliasNode;

                // Only aliases that report IsComplete are listed.
                if (aliasNode != null && aliasNode.IsComplete)
                {
                    // Surrounding double quotes are removed for display, so '"Motor"' shows as
                    // 'Motor'. The unmodified name is also passed as the fourth argument.
                    var varName = aliasNode.Name.Trim(new[] { '"' });
                    var typeName = GetTypeofAliasMember(aliasNode);
                    var dataAccess = new DataAccess(varName, typeName, string.Empty, aliasNode.Name);
                    result.Add(dataAccess);
                }
            }

            // Unlike the keyword lists, this OrderBy is not materialised, so sorting runs when the
            // caller enumerates the result.
            return result.OrderBy(x => x.DisplayName);
        }

        internal IEnumerable<IDataAccess> GetAssertWithMethodNameCollection()
        {
            return AssertMethods.Select(methodName => "ASSERT" + "." + methodName).
                Select(name => new DataAccess(name, string.Empty, string.Empty)).Cast<IDataAccess>().
                OrderBy(x => x.DisplayName).ToList();
        }

        internal IEnumerable<IDataAccess> GetAssertMethodsCollection()
        {
            return AssertMethods.Select(methodName => new DataAccess(methodName, string.Empty, string.Empty)).Cast
                <IDataAccess>().OrderBy(x => x.DisplayName).ToList();
        }

        private IPLINode GetVarSectionNode()
        {
            // Requires the root and its first child to exist. The VAR section is searched among
            // the statements under that first child.
            var statementNode = m_EditorLogic.Tree.Root.FirstChild.FirstChild;
            if (statementNode == null)
            {
                return null;
            }

            if (statementNode is StatementVarNode)
            {
                return statementNode;
            }

            // When the first statement is not VAR, the next sibling of VAR type is searched for. A
            // null result makes the alias list empty.
            return statementNode.GetNextSibOf(typeof(StatementVarNode));
        }
        
        private string GetTypeofAliasMember(StatementAliasNode statemenetNode)
        {
            // The type is the first expression-identifier sibling after the alias's first child.
            // Without one, the alias cannot be typed and an exception is thrown.
            var typeNode = statemenetNode.FirstChild.GetNextSibOf(typeof(Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes.ExpressionIdentifierNode));
            if (typeNode == null)
            {
                throw new InvalidOperationException("typeNode");
            }

            // The type text is parsed into parts that GetNodeData matches one level per part.
            var symbolicInfo = SymbolicParser.Parse(typeNode.DeepText);

            // An invalid parse or a missing scope yields an empty type name without any node
            // lookup.
            if (!symbolicInfo.IsValid || m_EditorLogic.SelectedScope == null)
            {
                return string.Empty;
            }
            var selectedNode = GetNodeData(symbolicInfo);
            if (selectedNode != null)
            {
                var converter = new ConvertUtility();
                return converter.MapDataType(selectedNode.NodeType);
            }
            return string.Empty;
        }

        private INode GetNodeData(SymbolicInfo symbolicInfo)
        {
            var scopeData = m_EditorLogic.SelectedScope;
            // The nodes of the scope's testcase form the top level. The 'as' cast makes nodeData
            // null if the returned collection is not a List, and every later lookup then yields
            // null.
            ICollection<INode> nodeData = new OpcuaDataManager().GetNodes(scopeData.SystemTestcaseId) as List<INode>;

            for (var i = 0; i < symbolicInfo.Parts.Count; i++)
            {
                // Each part is matched case-insensitively against display names at the current
                // level. For example, parts 'Plant' and 'motor' find child 'Motor' of node
                // 'Plant'.
                var part = nodeData?.FirstOrDefault(node => node.DisplayName.Equals(symbolicInfo.Parts[i].Identifier, StringComparison.InvariantCultureIgnoreCase));

                // The match for the last part is the result, or null when nothing matched.
                if (i == symbolicInfo.Parts.Count - 1)
                {
                    return part;
                }

                // When an earlier part does not match, nodeData stays at the same level and the
                // next part is searched there.
                if (part != null)
                {
                    nodeData = GetChildrenData(part);
                }
            }

            // Reached only when Parts is empty. It then returns the first top-level node, or null.
            return nodeData?.FirstOrDefault();
        }

        private ICollection<INode> GetChildrenData(INode node)
        {
            if (node == null)
            {
                return null;
            }
            return node.Children;
        }

        internal IEnumerable<IDataAccess> GetWaitKeywordCollection()
        {
            // A single WAIT entry, labelled with the keyword resource and described by the WAIT
            // resource.
            var result = new List<IDataAccess>
            {
                new DataAccess("WAIT", StringResources.Editor.Intellisense_Keyword, StringResources.Editor.Intellisense_Wait)
            };

            return result;
        }

        internal IEnumerable<IDataAccess> GetWaitArgumentsKeywordCollection()
        {
            // A single 'Time' argument item with the type text 'Time/LTime'.
            var result = new List<IDataAccess>
            {
                new DataAccess("Time", "Time/LTime", string.Empty)
            };

            return result;
        }

        #endregion
    }
}
