/*
 * Semantically checks an ST assert statement whose comparison type is fixed at construction. The
 * statement's identifier is looked up first among the alias names stored in the ST semantic data,
 * and otherwise through the semantic data provider. A provider error is reported and ends the
 * check. The resolved variable is then tested as an assert argument and recorded in the semantic
 * data, and its assigned value is validated against the variable type's checker; each failure is
 * reported to the parser result.
 */
using System;
using System.Linq;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using CreatorNodeUtility = Siemens.Welrator.Testsuite.Common.NodeCreator.NodeUtility;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.ST_AssertValidators
{
    internal class ST_DefaultAssertValidator : IStAssertValidator
    {
        /// <summary>
        /// This variable stores assert type in scl.
        /// </summary>
        private AssertTypes m_AssertType;

        /// <summary>
        /// This variable stores data provider from target.
        /// </summary>
        private ISemanticDataProvider m_SemanticDataProvider;

        public ST_DefaultAssertValidator(AssertTypes assertType, ISemanticDataProvider dataProvider)
        {
            m_AssertType = assertType;
            m_SemanticDataProvider = dataProvider;
        }

        public void CompareAssertArguments(StatementAssertNode node, IParserResult parserResult, ST_SemanticData semanticData, ScopeData scopeData)
        {
            var nodeUtility = new NodeUtility();
            var variableIdentifierNode = nodeUtility.GetExpressionIdentifierNode(node);
            if (variableIdentifierNode == null)
            {
                throw new InvalidOperationException("Invalid Tree Structure");
            }

            // Double quotes become spaces and the ends are trimmed, so "Motor" and Motor both
            // match an alias key Motor; a quote inside the name would leave an inner space.
            string variableName = variableIdentifierNode.DeepText.ToString().Replace('"', ' ').Trim();

            // check whether variable is an alias name
            BlockVariable variable;
            // Alias keys are compared with the unquoted name, ignoring case. The variable of the
            // first matching key is used, and the data provider is not asked.
            if (semanticData.AliasNameCollection.Any(s => s.Key.Equals(variableName, StringComparison.InvariantCultureIgnoreCase)))
            {
                variable = semanticData.AliasNameCollection.FirstOrDefault(s => s.Key.Equals(variableName, StringComparison.InvariantCultureIgnoreCase)).Value;
            }
            else
            {
                // The provider receives the original DeepText, quotes included, not the trimmed
                // name. A data error is reported on the identifier and ends the check, so that
                // variable is never added to the semantic data.
                variable = m_SemanticDataProvider.GetDataType(variableIdentifierNode.DeepText, scopeData);
                if (variable.DataErrorCode != DataErrorCodes.NONE)
                {
                    nodeUtility.ReportDataTypeError(variableIdentifierNode, nodeUtility.MapErrorCodes(variable.DataErrorCode), variable.DataType, parserResult);
                    return;
                }
            }

            ST_AssertStatementUtility assertStatementUtility = new ST_AssertStatementUtility();
            // An unsupported argument type is reported, but the check goes on, so the variable is
            // still recorded and its value still validated. UINT, STRING and WSTRING are accepted
            // only with Equal or NotEqual.
            if (!assertStatementUtility.IsValidArgument(variable.DataType, m_AssertType.ToString()))
            {
                parserResult.ReportError(ErrorCodes.INVALID_DATATYPE_ASSERT.ToString(), variableIdentifierNode, new[] { variable.DataType.ToString() }, true);
            }

            SemanticDataUpdater semanticDataUpdate = new SemanticDataUpdater();
            // The variable is added to the ST variable collection unless one with the same runtime
            // name, ignoring case, is already there.
            semanticDataUpdate.UpdateSemanticDataForSt(variable, semanticData);

            // get and validate the value node
            var valueNode = new CreatorNodeUtility().GetAssignedValue(variableIdentifierNode);

            // An absent or empty value is reported as EMPTY_INPUT on the statement's first child.
            // Returning here keeps valueNode.DeepText below from being read on null.
            if (!assertStatementUtility.CheckValueNodesDeepText(node, parserResult, valueNode))
            {
                return;
            }

            // Identify the type of arguments and validate based on that.
            var typeValidator = new TypeValidator();
            ITypeChecker tagCaller = typeValidator.GetCheckerBasedOnType(variable.DataType);
            if (tagCaller == null)
            {
                parserResult.ReportError(ErrorCodes.INVALID_DATATYPE_MAPPING.ToString(), variableIdentifierNode, new[] { variable.DataType.ToString() }, true);
                return;
            }

            // A value the checker rejects is always reported as INVALID_DATATYPE_ASSERT on the
            // value node, whatever specific code the checker returned.
            if (tagCaller.ValidateType(valueNode.DeepText) != ErrorCodes.NONE)
            {
                parserResult.ReportError(ErrorCodes.INVALID_DATATYPE_ASSERT.ToString(), valueNode, new[] { variable.DataType.ToString() }, true);
            }
        }
    }
}
