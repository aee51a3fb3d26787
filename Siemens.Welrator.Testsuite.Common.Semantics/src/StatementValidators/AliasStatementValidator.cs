/*
 * Checks one alias statement semantically. It looks up the aliased member expression in the
 * selected scope through a MemberDataProvider. It records the member in the shared SemanticData
 * and validates any value the alias assigns. It then registers the alias name in
 * AliasNameCollection unless a matching name is already there. ValidateValue must run before
 * IsNameUnique, because it sets m_MemberDataType and drives the provider lookup whose read-only
 * flag IsNameUnique stores. Semantic problems go to IParserResult, while a missing expression
 * identifier or type identifier node throws InvalidOperationException.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.Model;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics.StatementValidators
{
    /// <summary>
    /// This class validates Alias statments.
    /// </summary>
    internal class AliasStatementValidator
    {
        #region Fields

        /// <summary>
        /// The Selected Scope Object
        /// </summary>
        private readonly IBrowsable m_SelectedScope;

        /// <summary>
        /// The Semantic Data Object
        /// </summary>
        private readonly SemanticData m_SemanticData;

        /// <summary>
        /// ParserResult object
        /// </summary>
        private readonly IParserResult m_ParserResult;

        /// <summary>
        /// Member data type
        /// </summary>
        private DataType m_MemberDataType;

        /// <summary>
        /// Member Data Provider object
        /// </summary>
        private readonly MemberDataProvider m_DataProvider;

        /// <summary>
        /// Gives target information from UI.
        /// </summary>
        private readonly ITargetDataProvider m_TargetDataProvider;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Intializes instance of <see cref="AliasStatementValidator"/> type.
        /// </summary>
        /// <param name="semanticData">Semantic Data Object</param>
        /// <param name="parserResult">Parser Result Object</param>
        /// <param name="selectedScope">Selected Scope Object</param>
        public AliasStatementValidator(SemanticData semanticData, IParserResult parserResult, IBrowsable selectedScope, ITargetDataProvider targetDataProvider)
        {
            // AtfTreeVisitor builds a new validator for each alias node, so this provider and
            // m_MemberDataType hold the details of one statement only.
            m_SelectedScope = selectedScope;
            m_SemanticData = semanticData;
            m_ParserResult = parserResult;
            m_DataProvider = new MemberDataProvider();
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");
        }

        #endregion Constructor

        #region Atf Alias Statement Validator Implementation

        /// <summary>
        /// Validates the Alias statement semantically.
        /// </summary>
        internal void ValidateAliasStatement(StatementAliasNode aliasNode)
        {
            // The member expression is required by the tree shape, so its absence is treated as a
            // broken tree and throws rather than being reported as a user error.
            NodeUtility nodeUtility = new NodeUtility();
            ExpressionIdentifierNode expressionIdentifierNode = nodeUtility.GetExpressionIdentifierNode(aliasNode);

            if (expressionIdentifierNode == null)
            {
                throw new InvalidOperationException("ValidateAliasStatement");
            }

            // IsNameUnique still runs when ValidateValue returns early. So an alias with an
            // unsupported type or a bad value is still registered, holding whatever type the
            // lookup produced.
            ValidateValue(aliasNode, expressionIdentifierNode, nodeUtility);
            IsNameUnique(aliasNode, expressionIdentifierNode.DeepText);
        }

        /// <summary>
        /// Validates the Value of ExpressionIdentifier
        /// </summary>
        /// <param name="aliasNode">Alias node</param>
        /// <param name="expressionIdentifierNode">Expression identifier node</param>
        /// <param name="nodeUtility">. NodeUtility object</param>
        private void ValidateValue(StatementAliasNode aliasNode, BaseNode expressionIdentifierNode, NodeUtility nodeUtility)
        {
            ErrorCodes errorCode;

            // The provider's MemberName and IsMemberReadOnly are read after this call, so they
            // belong to this same lookup. errorCode is kept for the report below.
            m_MemberDataType = m_DataProvider.GetDataType(expressionIdentifierNode.DeepText, m_SelectedScope, m_TargetDataProvider, out errorCode);

            // The lookup's errorCode is passed along so the report can state why the type was
            // rejected. SemanticData is not updated for such members.
            if (!nodeUtility.IsDataTypeSupportedByAtf(m_MemberDataType))
            {
                nodeUtility.ReportDataTypeError(expressionIdentifierNode, errorCode, m_MemberDataType, m_ParserResult);
                return;
            }

            // The member is recorded before the value checks, so it is stored even when the
            // assigned value later fails validation.
            SemanticDataUpdater semanticDataUpdater = new SemanticDataUpdater();
            semanticDataUpdater.UpdateSemanticManager(m_DataProvider.MemberName, m_MemberDataType, m_DataProvider.IsMemberReadOnly, expressionIdentifierNode, m_SemanticData);

            // An alias without a value, such as an identifier followed only by blanks and a
            // semicolon, is complete at this point.
            if (!IsValueNodeDeclared(expressionIdentifierNode))
            {
                return;
            }

            // Read-only members are an error here only because a value is being assigned; without
            // a value the alias was accepted above.
            if (m_DataProvider.IsMemberReadOnly)
            {
                m_ParserResult.ReportError(ErrorCodes.CantAssignValueToReadOnlyVariable.ToString(), expressionIdentifierNode, new[] { string.Empty }, false);
                return;
            }

            // GetAssignedValue comes from the NodeCreator NodeUtility, not the Semantics one used
            // above. A missing or empty value is reported on the alias statement's first child.
            ValueNode valueNode = new NodeCreator.NodeUtility().GetAssignedValue(expressionIdentifierNode);

            if ((valueNode == null) || string.IsNullOrEmpty(valueNode.DeepText))
            {
                m_ParserResult.ReportError(ErrorCodes.InvalidValueAssigned.ToString(), aliasNode.FirstChild, new[] { string.Empty }, false);
                return;
            }

            // Types that have a custom checker are validated against the declared length from
            // GetStringAndWStringDetails. That length needs a second lookup of the same
            // expression, and the generic checker is then skipped whether or not an error was
            // found.
            TypeValidators.TypeValidator helper = new TypeValidators.TypeValidator();
            Interfaces.ICustomTypeChecker customChecker = helper.GetCustomChecker(m_MemberDataType);
            if (customChecker != null)
            {
                int length = m_DataProvider.GetStringAndWStringDetails(expressionIdentifierNode.DeepText, m_SelectedScope, m_TargetDataProvider);
                ErrorCodes errorcode = customChecker.ValidateType(valueNode.DeepText, length);

                if (errorcode != ErrorCodes.NoError)
                {
                    NodeUtility localNodeUtility = new NodeUtility();
                    m_ParserResult.ReportError(errorcode.ToString(), valueNode, localNodeUtility.GetAdditionalTextForErrorMessageForStringAndWString(errorcode, valueNode, length, m_MemberDataType), false);
                }

                return;
            }

            // A type that passed the support check but has no generic checker is reported as
            // TypeError on the identifier, not on the value.
            ITypeChecker checker = helper.GetCheckerBasedOnType(m_MemberDataType);
            if (checker == null)
            {
                m_ParserResult.ReportError(ErrorCodes.TypeError.ToString(), expressionIdentifierNode, new[] { string.Empty }, false);
                return;
            }

            // The message argument is the type name in upper case, so a member named Bool would
            // appear as BOOL.
            ErrorCodes error = checker.ValidateType(valueNode.DeepText);
            if (error != ErrorCodes.NoError)
            {
                m_ParserResult.ReportError(error.ToString(), valueNode, new[] { m_MemberDataType.ToString().ToUpper() }, false);
            }
        }

        /// <summary>
        /// Validates the Alias Node's variables names.
        /// </summary>
        /// <param name="aliasNode">Alias node to be validated.</param>
        /// <param name="memberExpression">MemberExpression used in the AliasStatement</param>
        private void IsNameUnique(StatementAliasNode aliasNode, string memberExpression)
        {
            // Double quotes become spaces before trimming, so "Motor" in quotes becomes Motor, and
            // an inner quote in a"b becomes a space, giving a b. Stored keys get the same
            // normalization at compare time, and both sides are lowercased, so motor and quoted
            // MOTOR count as duplicates.
            string aliasName = aliasNode.Name.Replace('"', ' ').Trim();

            if (m_SemanticData.AliasNameCollection.Keys.Any(s => s.Replace('"', ' ').Trim().ToLower().Equals(aliasName.ToLower())))
            {
                // The duplicate is reported at the first IdentifierNode after the statement's
                // first child, with the trimmed statement text as the argument. The earlier alias
                // keeps its entry.
                IPLINode typeNode = aliasNode.FirstChild.GetNextSibOf(typeof(IdentifierNode));

                if (typeNode == null)
                {
                    throw new InvalidOperationException("typeNode");
                }

                m_ParserResult.ReportError(
                    ErrorCodes.DuplicateNode.ToString(),
                    typeNode,
                    new[] { aliasNode.DeepText.Trim() }, false);
                return;
            }

            // The raw name is the key. Any exact-match key would also have matched the normalized
            // check above, so this Add cannot hit an existing key.
            m_SemanticData.AliasNameCollection.Add(
                aliasNode.Name,
                new AliasStatementProperties(m_MemberDataType, memberExpression, m_DataProvider.IsMemberReadOnly));
        }

        /// <summary>
        /// Checks if value is declared 
        /// </summary>
        /// <param name="expressionIdentifierNode">Expression Identifier node</param>
        /// <returns>True if declared else false</returns>
        private bool IsValueNodeDeclared(IPLINode expressionIdentifierNode)
        {
            // Blank siblings are skipped so that whitespace between the identifier and the
            // semicolon does not count as a value.
            IPLINode nextSib = expressionIdentifierNode.NextSib;

            while (nextSib is BlankNode)
            {
                nextSib = nextSib.NextSib;
            }

            // Only a semicolon means no value. Running out of siblings leaves null, which is not a
            // SemicolonNode, so that case returns true.
            return !(nextSib is SemicolonNode);
        }
        #endregion Atf Alias Statement Validator Implementation
    }
}
