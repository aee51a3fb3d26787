/*
 * Checks the target variable of one ST assignment statement. ValidateAssignNode first resolves the
 * variable: a case-insensitive match in the alias collection wins, and only otherwise is the data
 * provider queried with the scope data. A provider error code or a data type that ST does not
 * support is reported through the parser result and ends the check. Otherwise the resolved
 * variable is added to the shared ST semantic data, and then the value part is validated against
 * the resolved type.
 */
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using System;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Common.Semantics.ST_StatementValidator
{
    class ST_AssignStatementValidator
    {
        private readonly ST_SemanticData m_SemanticData = null;

        private readonly IParserResult m_ParserResult = null;
        private DataType m_MemberDataType;

        ISemanticDataProvider m_DataProvider;
        ScopeData m_ScopeData;

        public ST_AssignStatementValidator(ST_SemanticData semanticData, IParserResult parserResult, ISemanticDataProvider dataProvider, ScopeData scopeData)
        {
            m_ParserResult = parserResult;

            this.m_SemanticData = semanticData;
              
            m_DataProvider = dataProvider;
            m_ScopeData = scopeData;
           
        }

        /// <summary>
        /// Throws if the node has no identifier child, so the caller must pass a well-formed
        /// assignment subtree.
        /// </summary>
        internal void ValidateAssignNode(StatementAssignNode node)
        {
            NodeUtility nodeUtility = new NodeUtility();
            ExpressionIdentifierNode strVariable = nodeUtility.GetExpressionIdentifierNode(node);

            if (null == strVariable)
            {
                throw new System.InvalidOperationException("Invalid Tree Structure");
            }

            // Replaces double quotes with spaces and trims, so "Tag1" in quotes becomes Tag1
            // before the alias lookup.
            string variableName = strVariable.DeepText.ToString().Replace('"', ' ').Trim();
            BlockVariable result;
            if (m_SemanticData.AliasNameCollection.Any(s => s.Key.Equals(variableName, StringComparison.InvariantCultureIgnoreCase)))
            {
                // If several alias keys match apart from case, FirstOrDefault takes the first one
                // in collection order.
                result = m_SemanticData.AliasNameCollection.FirstOrDefault(s => s.Key.Equals(variableName, StringComparison.InvariantCultureIgnoreCase)).Value;
            }
            else
            {
                // The raw DeepText, with any quotes intact, is passed to the provider rather than
                // the cleaned name.
                result = m_DataProvider.GetDataType(strVariable.DeepText, m_ScopeData);
                if (result.DataErrorCode != DataErrorCodes.None)
                {
                    nodeUtility.ReportDataTypeError(strVariable, nodeUtility.MapErrorCodes(result.DataErrorCode), m_MemberDataType, m_ParserResult);
                    return;
                }
            }

            // Kept in a field so later calls and error reports can use the last resolved type.
            m_MemberDataType = result.DataType;

            if (nodeUtility.IsDataTypeSupportedByST(m_MemberDataType) == false)
            {
                // The error argument is the type name in upper case, and it is attached to the
                // node's first child.
                m_ParserResult.ReportError(ErrorCodes.ST_INVALID_DATATYPE.ToString(), node.FirstChild, new string[] { m_MemberDataType.ToString().ToUpper() }, true);
                return;
            }

            SemanticDataUpdater semanticDataUpdater = new SemanticDataUpdater();
            // Semantic data is updated with the resolved variable before the value part is
            // checked.
            semanticDataUpdater.UpdateSemanticDataForSt(result, m_SemanticData, "");
            nodeUtility.ValidateValuePart(strVariable, result, m_ParserResult, m_MemberDataType);
        }
    }
}
