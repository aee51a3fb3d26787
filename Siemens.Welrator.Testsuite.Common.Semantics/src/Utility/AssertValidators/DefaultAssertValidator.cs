namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.AssertValidators
{
    using System;
    using NodeCreator.TreeNodes.ExpressionNodes;
    using NodeCreator.TreeNodes.StatementNodes;
    using NodeCreator.TreeNodes.ValueNodes;
    using ParserServiceLibrary.Enums;
    using ParserServiceLibrary.Interfaces;
    using Resources.Constants;
    using Resources.DataType;
    using Siemens.Automation.Basics.Browsing;
    using SplInjection.ProductSupport.ApplicationTest;
    using TypeValidators;

    /// <summary>
    /// Perform validations on statements that are used for verification within tests (e.g. AssertEqual, AssertTrue)
    /// </summary>
    internal class DefaultAssertValidator : IAssertValidator
    {
        #region Constructor

        private AssertTypes m_AssertType;
        private readonly ITargetDataProvider m_TargetDataProvider;

        /// <summary>
        /// Parameterized Constructor to check assert validation.
        /// </summary>
        /// <param name="assertType">Type of the assert</param>
        /// <param name="targetDataProvider">device name where application under test to be loaded</param>
        public DefaultAssertValidator(AssertTypes assertType, ITargetDataProvider targetDataProvider)
        {
            m_AssertType = assertType;
            // The provider is required; a null one throws at construction instead of during
            // validation.
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException(nameof(m_TargetDataProvider));
        }

        #endregion Constructor

        #region Public Method

        /// <summary>
        /// Validations for Assert Instructions
        /// </summary>
        /// <param name="node">The node Identifier</param>
        /// <param name="parserResult">What result to Send</param>
        /// <param name="selectedScope">Selected Block Node</param>
        /// <param name="semanticData">semantic Data</param>
        public void CompareAssertArguments(StatementAssertNode node, IParserResult parserResult, IBrowsable selectedScope, SemanticData semanticData)
        {
            // Create instance for Utility class to perform Variable and Type Checking
            var statementUtilityObj = new AssertStatementUtility();
            // Also returns the error code for an unknown type and the member provider used for the
            // semantic update below.
            var dataType = statementUtilityObj.GetDataType(node, selectedScope, semanticData, m_TargetDataProvider, out var errorCode, out var memberDataProvider);

            NodeUtility nodeUtility = new NodeUtility();
            var testIdentifier = nodeUtility.GetExpressionIdentifierNode(node);

            // An unknown type ends validation before the semantic update and the value check.
            if (dataType == DataType.Unknown)
            {
                nodeUtility.ReportDataTypeError(testIdentifier, errorCode, dataType, parserResult);
                return;
            }

            // Reported without returning, so the asserted value is still checked and a second
            // error can appear.
            if (!statementUtilityObj.IsValidArgument(dataType, m_AssertType.ToString()))
            {
                parserResult.ReportError(ErrorCodes.INVALID_ASSERT_PARAMETER.ToString(), testIdentifier, new string[] { dataType.ToString() }, true);
            }

            SemanticDataUpdater semanticDataUpdater = new SemanticDataUpdater();
            // Runs before the asserted value is checked, so the member is recorded even when the
            // value is rejected.
            semanticDataUpdater.UpdateSemanticManager(memberDataProvider.MemberName, dataType, memberDataProvider.IsMemberReadOnly, testIdentifier, semanticData);

            //// Get the value which need to be asserted with the member variable
            ValueNode assertValueNode = new NodeCreator.NodeUtility().GetAssignedValue(testIdentifier);

            // A false result ends validation before any type checker is looked up.
            if (!statementUtilityObj.CheckValueNodesDeepText(node, parserResult, assertValueNode))
            {
                return;
            }

            // Check for type of the assigned value object and verify whether the type of user entered data matched with that object type
            Semantics.Interfaces.ITypeChecker typeChecker;
            TypeValidators.TypeValidator typeValidator = new TypeValidators.TypeValidator();
            // This is the general per-type checker, not the in-range one.
            typeChecker = typeValidator.GetCheckerBasedOnType(dataType);
            if (typeChecker == null)
            {
                parserResult.ReportError(ErrorCodes.INVALID_ST_DATATYPE.ToString(), testIdentifier, new string[] { string.Empty }, true);
                return;
            }
            else
            {
                var checkerResult = typeChecker.ValidateType(assertValueNode.DeepText);
                if (checkerResult != ErrorCodes.No_Error)
                {
                    // The checker's own error code is replaced by INVALID_ASSERT_PARAMETER, with
                    // the type name as given.
                    parserResult.ReportError(
                        ErrorCodes.INVALID_ASSERT_PARAMETER.ToString(),
                        assertValueNode,
                        new string[] { dataType.ToString() },
                        true);
                }
            }
        }

        #endregion Public Method
    }
}
