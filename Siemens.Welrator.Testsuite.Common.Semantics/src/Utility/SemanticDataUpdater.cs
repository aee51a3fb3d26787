using System;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility
{
    /// <summary>
    /// This class will update semantic variable collection for ST per current node/statement.
    /// </summary>
    public class SemanticDataUpdater
    {
        /// <summary>
        ///  This method will update scl semantic variable collection for current node/statement.
        /// </summary>
        /// <param name="variableName">current variable name/assignment left part variable name.</param>
        /// <param name="dataType">variable type.</param>
        /// <param name="isReadonly">is variable readonly.</param>
        /// <param name="node">current node.</param>
        /// <param name="semanticData">Scl semantic data model to update.</param>
        public void UpdateSemanticManager(string variableName, DataType dataType, bool isReadonly, BaseNode node, SemanticData semanticData)
        {
            // argument validation
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            if (semanticData == null)
            {
                throw new ArgumentNullException(nameof(semanticData));
            }

            // Only ExpressionIdentifier nodes may be recorded.
            if (node.ClassType != NodeType.ExpressionIdentifier)
            {
                throw new ArgumentException("ExpressionIdentifier is expected");
            }

            // A null or empty name is ignored. Names are compared ignoring case, so the first
            // registration keeps its node, type and read-only flag.
            if (!string.IsNullOrEmpty(variableName) && !semanticData.VariableCollection.Any(s => s.VariableName.ToLower().Equals(variableName.ToLower())))
            {
                semanticData.VariableCollection.Add(new VariableDetails(variableName, dataType, node, isReadonly));
            }
        }

        /// <summary>
        ///  This method will update st semantic variable collection for current node/statement.
        /// </summary>
        /// <param name="variable">target variable.</param>
        /// <param name="semanticData">ST semantic data model to update.</param>
        /// <param name="aliasName">alias name for current variable.</param>
        public void UpdateSemanticDataForSt(BlockVariable variable, ST_SemanticData semanticData, string aliasName = "")
        {
            // argument validation
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            if (semanticData == null)
            {
                throw new ArgumentNullException(nameof(semanticData));
            }

            // Variables are kept once per NameInRuntime, ignoring case. The variable is added even
            // when no alias is given.
            if (!semanticData.VariableCollection.Any(s => s.NameInRuntime.ToLower().Equals(variable.NameInRuntime.ToLower())))
            {
                semanticData.VariableCollection.Add(variable);
            }

            if (string.IsNullOrWhiteSpace(aliasName))
            {
                return;
            }

            // Existing keys have quotes turned into spaces and are trimmed before comparing, but
            // the alias is not. So the key "\"Motor\"" blocks the alias "motor".
            if (!semanticData.AliasNameCollection.ContainsKey(aliasName) && !semanticData.AliasNameCollection.Keys.Any(s => s.Replace('"', ' ').Trim().ToLower().Equals(aliasName.ToLower())))
            {
                semanticData.AliasNameCollection.Add(aliasName, variable);
            }
        }
    }
}
