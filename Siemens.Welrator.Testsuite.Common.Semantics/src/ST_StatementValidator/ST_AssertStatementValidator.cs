/*
 * Semantically checks one assert statement. It reads the assert kind from the first identifier
 * after the statement's first child, parses it case-insensitively into AssertTypes, and picks the
 * argument validator for that kind. InRange asserts go to ST_InRangeAssertValidator and every
 * other kind to ST_DefaultAssertValidator. Both receive the data provider and then compare the
 * statement's arguments against the shared semantic data and scope. An unknown kind is reported
 * once and the arguments are not checked.
 */
using System;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.AssignmentNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility.ST_AssertValidators;

namespace Siemens.Welrator.Testsuite.Common.Semantics.ST_StatementValidator
{
    internal class ST_AssertStatementValidator
    {
        private readonly ST_SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;
        private readonly ISemanticDataProvider m_DataProvider;
        private readonly ScopeData m_ScopeData;

        public ST_AssertStatementValidator(ST_SemanticData semanticData, IParserResult parserResult, ISemanticDataProvider dataProvider, ScopeData scopeData)
        {
            m_SemanticData = semanticData;
            m_ParserResult = parserResult;
            m_DataProvider = dataProvider;
            m_ScopeData = scopeData;
        }

        internal void ValidateAssertNode(StatementAssertNode node)
        {
            IStAssertValidator assertValidator = null;

            AssertTypes assertType;
            // An assert with no identifier, or with one that does not parse as AssertTypes, stops
            // here.
            if (!ValidateComparisionType(node, out assertType))
            {
                //No further validation is required if assert type is undefined.
                return;
            }

            if (assertType == AssertTypes.InRange)
            {
                assertValidator = new ST_InRangeAssertValidator(assertType, m_DataProvider);
            }
            else
            {
                assertValidator = new ST_DefaultAssertValidator(assertType, m_DataProvider);
            }

            // The chosen validator reports its own errors through the same parser result.
            assertValidator.CompareAssertArguments(node, m_ParserResult, m_SemanticData, m_ScopeData);
        }

        private bool ValidateComparisionType(PLINode node, out AssertTypes assertType)
        {
            var nextSibling = node.FirstChild.GetNextSibOf(typeof(IdentifierNode));
            if (nextSibling == null)
            {
                // A missing identifier returns false without any error report, leaving assertType
                // at its default.
                assertType = default;
                return false;
            }

            // ignoreCase is true, so inrange and INRANGE both give AssertTypes.InRange.
            if (Enum.TryParse(nextSibling.DeepText?.ToString(), true, out assertType))
            {
                return true;
            }

            // Text that does not parse is reported at the identifier with its trimmed text as the
            // argument.
            m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_IDENTIFIER_EXPECTED.ToString(), nextSibling, new[]
            {
                nextSibling.DeepText?.Trim()
            }, false);
            return false;
        }
    }
}
