/*
 * Semantically checks one alias statement in a system test. It resolves the aliased expression
 * through the data provider in the current scope and rejects undeclared variables and data types
 * the ST checks do not support. It then records the variable in the shared ST_SemanticData under
 * the alias name. Only after that record is made is the optional value part after the identifier
 * checked against the resolved data type. Each failure is reported through the parser result and
 * ends the check for that statement.
 */
using System;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
namespace Siemens.Welrator.Testsuite.Common.Semantics.ST_StatementValidator
{
    internal class ST_AliasStatementValidator
    {
        private readonly ST_SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;
        private ISemanticDataProvider m_DataProvider;
        /// <summary>
        /// Holds the data type of the most recently validated alias; every call overwrites it.
        /// </summary>
        private DataType m_MemberDataType;
        private ScopeData m_ScopeData;

        /// <summary>
        /// Arguments are stored without null checks.
        /// </summary>
        public ST_AliasStatementValidator(ST_SemanticData semanticData, IParserResult parserResult, ISemanticDataProvider dataProvider, ScopeData scopeData)
        {
            m_SemanticData = semanticData;
            m_ParserResult = parserResult;
            m_DataProvider = dataProvider;
            m_ScopeData = scopeData;
        }

        internal void ValidateAliasStatement(StatementAliasNode aliasNode)
        {
            NodeUtility nodeUtility = new NodeUtility();

            //Getting Alias Name from Alias Node
            string memberName = aliasNode.Name.Replace('"', ' ').Trim();

            // A statement without an expression identifier is treated as a broken tree and throws
            // instead of being reported.
            ExpressionIdentifierNode expressionIdentifier = nodeUtility.GetExpressionIdentifierNode(aliasNode);

            if (expressionIdentifier == null)
            {
                throw new InvalidOperationException("Invalid Tree Structure");
            }

            BlockVariable variableDeclared = m_DataProvider.GetDataType(expressionIdentifier.DeepText, m_ScopeData);
            // The type is read before the error check because the error report below passes it
            // along too.
            m_MemberDataType = variableDeclared.DataType;

            //Report error if Variable is not declared
            if (variableDeclared.DataErrorCode != DataErrorCodes.NoError)
            {
                nodeUtility.ReportDataTypeError(expressionIdentifier, nodeUtility.MapErrorCodes(variableDeclared.DataErrorCode), m_MemberDataType, m_ParserResult);
                return;
            }

            //Check data type predefined
            if (!nodeUtility.IsDataTypeSupportedByST(m_MemberDataType))
            {
                // The unsupported type's name, upper-cased, is the error argument.
                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_INVALID_SYNTAX.ToString(), expressionIdentifier, new[] { m_MemberDataType.ToString().ToUpper() }, false);
                return;
            }

            //member on root level
            SemanticDataUpdater dataUpdater = new SemanticDataUpdater();
            // Only variables that passed both checks are recorded, so a failed alias is never
            // added under its name.
            dataUpdater.UpdateSemanticDataForSt(variableDeclared, m_SemanticData, memberName);
            
            //Semantic Validation for Alias value part if available
            if (IsValueNodeDeclared(expressionIdentifier))
            {
                nodeUtility.ValidateValuePart(expressionIdentifier, variableDeclared, m_ParserResult, m_MemberDataType);
            }
        }

        /// <summary>
        /// Check if alias value node is declared or not
        /// </summary>
        /// <param name="expressionIdentifierNode">Expression Identdifier Node</param>
        /// <returns>Return whether alias value node is declared or not</returns>
        private bool IsValueNodeDeclared(IPLINode expressionIdentifierNode)
        {
            // Blank nodes after the identifier are skipped; any other node except a semicolon
            // counts as a value part, and so does running out of siblings.
            IPLINode nextSibling = expressionIdentifierNode.NextSib;

            while (nextSibling is BlankNode)
            {
                nextSibling = nextSibling.NextSib;
            }

            return (!(nextSibling is SemicolonNode));
        }
    }
}
