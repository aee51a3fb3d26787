/*
 * Checks one assign statement semantically. It resolves the target member through an
 * Atf_DataAdapter built on the shared SemanticData, a fresh MemberDataProvider and the selected
 * scope. It records the member and rejects writes to read-only members. It then checks the
 * assigned value with either a custom length-aware checker or a generic type checker. Each failure
 * is reported to IParserResult and ends the method, so at most one error is reported per
 * statement.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics.StatementValidators
{
    /// <summary>
    /// Validates the Assign Statement.
    /// </summary>
    internal class AssignStatementValidator
    {
        #region Fields

        /// <summary>
        /// The Selected Scope.
        /// </summary>
        private readonly IBrowsable m_SelectedScope;

        /// <summary>
        /// The Semantic Data.
        /// </summary>
        private readonly SemanticData m_SemanticData;

        /// <summary>
        /// Provides the way to get the Parser Result,Declaration and Source Code data.
        /// </summary>
        private readonly IParserResult m_ParserResult;

        /// <summary>
        /// Provides the Member Expression Processor to get member details.
        /// </summary>
        private readonly MemberDataProvider m_DataProvider;

        /// <summary>
        /// Gives target information from UI.
        /// </summary>
        private readonly ITargetDataProvider m_TargetDataProvider;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes an instance of <see cref="AssignStatementValidator"/> type.
        /// </summary>
        /// <param name="semanticData">Semantic Data Object</param>
        /// <param name="parserResult">ParserResult interface object.</param>
        /// <param name="selectedScope">Selected Scope Object</param>
        public AssignStatementValidator(SemanticData semanticData, IParserResult parserResult, IBrowsable selectedScope, ITargetDataProvider targetDataProvider)
        {
            // The same provider instance is handed to the adapter and later read for MemberName,
            // so both see the same lookup.
            m_SelectedScope = selectedScope;
            m_SemanticData = semanticData;
            m_ParserResult = parserResult;
            m_DataProvider = new MemberDataProvider();
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");
        }

        #endregion Constructor

        #region AssignStatementValidator implementation

        /// <summary>
        /// Validates the Assign Statement.
        /// </summary>
        /// <param name="node">The Assign Statement Node.</param>
        internal void ValidateAssignNode(StatementAssignNode node)
        {
            NodeUtility nodeUtility = new NodeUtility();
            Atf_DataAdapter dataAdapter = new Atf_DataAdapter(m_SemanticData, m_DataProvider, m_SelectedScope);
            ExpressionIdentifierNode expressionIdentifierNode = nodeUtility.GetExpressionIdentifierNode(node);

            // The tuple holds the resolved type, the error code explaining a failed lookup, and
            // the read-only flag.
            Tuple<DataType, ErrorCodes, bool> declarationData = dataAdapter.GetMemberDetails(expressionIdentifierNode.DeepText, m_TargetDataProvider);
            DataType derivedDataType = declarationData.Item1;
            ErrorCodes errorCode = declarationData.Item2;
            bool isReadOnlyProperty = declarationData.Item3;

            // Only NONE stops here, unlike the alias validator's support check. Other types
            // continue, and if no checker exists for one of them it is reported as TypeError
            // below.
            if (derivedDataType == DataType.NONE)
            {
                nodeUtility.ReportDataTypeError(expressionIdentifierNode, errorCode, derivedDataType, m_ParserResult);
                return;
            }

            // The member is recorded before the read-only and value checks, so read-only targets
            // are stored with their flag set.
            SemanticDataUpdater semanticDataUpdater = new SemanticDataUpdater();
            semanticDataUpdater.UpdateSemanticManager(m_DataProvider.MemberName, derivedDataType, isReadOnlyProperty, expressionIdentifierNode, m_SemanticData);

            // Any assignment to a read-only member is an error here, whereas an alias only reports
            // this when it assigns a value.
            if (isReadOnlyProperty)
            {
                m_ParserResult.ReportError(ErrorCodes.CantAssignValueToReadOnlyVariable.ToString(), expressionIdentifierNode, new[] { string.Empty }, false);
                return;
            }

            // A missing or empty value is reported on the statement's first child rather than on
            // the identifier.
            ValueNode valueNode = new NodeCreator.NodeUtility().GetAssignedValue(expressionIdentifierNode);

            if ((valueNode == null) || string.IsNullOrEmpty(valueNode.DeepText))
            {
                m_ParserResult.ReportError(ErrorCodes.InvalidValueAssigned.ToString(), node.FirstChild, new[] { string.Empty }, false);
                return;
            }

            // Types with a custom checker are checked against the declared length from the
            // adapter. The method then returns whether or not an error was found, so the generic
            // checker never runs for them.
            TypeValidators.TypeValidator helper = new TypeValidators.TypeValidator();
            ICustomTypeChecker customChecker = helper.GetCustomChecker(derivedDataType);
            if (customChecker != null)
            {
                int lenth = dataAdapter.GetStringAndWStringDetails(expressionIdentifierNode.DeepText, m_TargetDataProvider);
                ErrorCodes customErrorCode = customChecker.ValidateType(valueNode.DeepText, lenth);

                if (customErrorCode != ErrorCodes.NoError)
                {
                    NodeUtility localNodeUtility = new NodeUtility();
                    m_ParserResult.ReportError(customErrorCode.ToString(), valueNode, localNodeUtility.GetAdditionalTextForErrorMessageForStringAndWString(customErrorCode, valueNode, lenth, derivedDataType), false);
                }

                return;
            }

            // A resolved type without any checker is reported on the identifier, since no value
            // rule exists for it.
            ITypeChecker checker = helper.GetCheckerBasedOnType(derivedDataType);
            if (checker == null)
            {
                m_ParserResult.ReportError(ErrorCodes.TypeError.ToString(), expressionIdentifierNode, new[] { string.Empty }, false);
                return;
            }

            // The message argument is the type name upper-cased, so a type named Real would appear
            // as REAL.
            ErrorCodes typeErrorCode = checker.ValidateType(valueNode.DeepText);
            if (typeErrorCode != ErrorCodes.NoError)
            {
                m_ParserResult.ReportError(typeErrorCode.ToString(), valueNode, new[] { derivedDataType.ToString().ToUpper() }, false);
            }
        }

        #endregion AssignStatementValidator implementation
    }
}
