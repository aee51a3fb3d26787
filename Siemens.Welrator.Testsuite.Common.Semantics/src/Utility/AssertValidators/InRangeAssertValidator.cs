namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.AssertValidators
{
    using System;
    using NodeCreator.TreeNodes;
    using NodeCreator.TreeNodes.ExpressionNodes;
    using NodeCreator.TreeNodes.StatementNodes;
    using NodeCreator.TreeNodes.ValueNodes;
    using ParserServiceLibrary.Enums;
    using ParserServiceLibrary.Interfaces;
    using Resources.Constants;
    using Resources.DataType;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices.TextEditor.Tree;
    using SplInjection.ProductSupport.ApplicationTest;
    using TypeValidators;

    /// <summary>
    /// Validates an in-range assert like the ST variant, but the type comes from
    /// AssertStatementUtility through the target provider and scope, with no alias lookup, so an
    /// Unknown type is always reported. Every failure returns at once, leaving one error per
    /// statement.
    /// </summary>
    internal class InRangeAssertValidator : IAssertValidator
    {
        #region Constructor

        private readonly ITargetDataProvider m_TargetDataProvider;

        /// <summary>
        /// Parameterized Constructor to check assert validation.
        /// </summary>
        /// <param name="assertType">Type of the assert</param>
        /// <param name="targetDataProvider">device name where application under test to be loaded</param>
        public InRangeAssertValidator(AssertTypes assertType, ITargetDataProvider targetDataProvider)
        {
             // The provider is required; a null one throws at construction.
             m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException(nameof(targetDataProvider));
        }

        #endregion Constructor

        #region Public Method

        /// <summary>
        /// Validations for AssertInRange Instructions
        /// </summary>
        /// <param name="node">The node Identifier</param>
        /// <param name="parserResult">What result to Send</param>
        /// <param name="selectedScope">Selected Block Node</param>
        /// <param name="semanticData">Semantic information</param>
        public void CompareAssertArguments(StatementAssertNode node, IParserResult parserResult, IBrowsable selectedScope, SemanticData semanticData)
        {
            // Create instance for Utility class to perform Variable and Type Checking
            var statementUtilityObj = new AssertStatementUtility();
            var dataType = statementUtilityObj.GetDataType(node, selectedScope, semanticData, m_TargetDataProvider, out var errorCode, out var memberDataProvider);

            NodeUtility nodeUtility = new NodeUtility();
            var ektStatementTestIdentifier = nodeUtility.GetExpressionIdentifierNode(node);

            if (dataType == DataType.Unknown)
            {
                nodeUtility.ReportDataTypeError(ektStatementTestIdentifier, errorCode, dataType, parserResult);
                return;
            }

            SemanticDataUpdater semanticDataUpdater = new SemanticDataUpdater();
            // Runs before the values are checked, so the member is recorded even when min or max
            // is rejected.
            semanticDataUpdater.UpdateSemanticManager(memberDataProvider.MemberName, dataType, memberDataProvider.IsMemberReadOnly, ektStatementTestIdentifier, semanticData);

            /* Check for minNode to check if the it is not null*/
            var minValueNode = GetValueNode(node.FirstChild);
            // Min is the first value node after the first child and max the first after min, so
            // source order decides which is which; a single value leaves max null.
            if (!statementUtilityObj.CheckValueNodesDeepText(node, parserResult, minValueNode))
            {
                return;
            }

            /* Check for maxNode to check if the it is not null*/
            ValueNode maxValueNode = GetValueNode(minValueNode);
            if (!statementUtilityObj.CheckValueNodesDeepText(node, parserResult, maxValueNode))
            {
                return;
            }

            TypeValidators.TypeValidator typeValidator = new TypeValidators.TypeValidator();
            Semantics.Interfaces.ITypeChecker typeChecker;
            // A null checker means the type has no range assert; unlike the ST variant, the error
            // argument is empty.
            typeChecker = typeValidator.GetInRangeAssertChecker(dataType);
            if (typeChecker == null)
            {
                parserResult.ReportError(ErrorCodes.INVALID_ST_DATATYPE.ToString(), ektStatementTestIdentifier, new string[] { string.Empty }, true);
                return;
            }
            else
            {
                /* Validate "Min" value as per the data type found out from Interface*/
                if (typeChecker.ValidateType(minValueNode.DeepText) != ErrorCodes.No_Error)
                {
                    // Min is validated before max, so a bad min hides any error in max.
                    parserResult.ReportError(ErrorCodes.INVALID_ASSERT_PARAMETER.ToString(), minValueNode, new string[] { dataType.ToString() }, true);
                    return;
                }

                /* Validate "Max" value as per the data type found out from Interface*/
                if (typeChecker.ValidateType(maxValueNode.DeepText) != ErrorCodes.No_Error)
                {
                    parserResult.ReportError(ErrorCodes.INVALID_ASSERT_PARAMETER.ToString(), maxValueNode, new string[] { dataType.ToString() }, true);
                    return;
                }

                // Comparing Min value with Max value
                if (!typeChecker.CompareValues(minValueNode.DeepText, maxValueNode.DeepText))
                {
                    // The order check runs only on text that both values passed as the type; a
                    // failed comparison is marked on the min node.
                    parserResult.ReportError(ErrorCodes.MAXVALUE_MORETHAN_MINVALUE.ToString(), minValueNode, new string[] { dataType.ToString() }, true);
                    return;
                }
            }
        }
        #endregion Public Method

        #region Private Method

        /// <summary>
        /// This method is used to get a VALUE NODE from the given tree 
        /// </summary>
        /// <param name="minValueNode">Min value node</param>
        /// <returns>VALUE NODE</returns>
        private ValueNode GetValueNode(PLINode minValueNode)
        {
            // Scans the siblings after the given node, skipping non-value nodes. Returns null when
            // the start is null or no value node follows.
            ValueNode valueNode = null;
            var node = minValueNode?.NextNonWhitespaceSib;
            while (node != null)
            {
                if (node is ValueNode)
                {
                    valueNode = node as ValueNode;
                    break;
                }

                node = node.NextNonWhitespaceSib;
            }

            return valueNode;
        }
        #endregion Private Method
    }
}
