namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.ST_AssertValidators
{
    using System;
    using System.Linq;
    using Entity.Semantic;
    using NodeCreator.TreeNodes;
    using NodeCreator.TreeNodes.ExpressionNodes;
    using NodeCreator.TreeNodes.StatementNodes;
    using NodeCreator.TreeNodes.ValueNodes;
    using ParserServiceLibrary.Enums;
    using Resources.Constants;
    using Resources.DataType;
    using Siemens.Automation.CommonServices.TextEditor.Tree;
    using TargetProvider.SystemTest.Interfaces;
    using TypeValidators;
    /// <summary>
    /// Validates an in-range assert on a variable. It resolves the variable's type, takes the first
    /// two value nodes as min and max, checks each against the type, and then checks their order.
    /// Every failure returns at once, so only the first error found is reported.
    /// </summary>
    internal class ST_InRangeAssertValidator : IStAssertValidator
    {
        #region Constructor

        private ISemanticDataProvider m_SemanticDataProvider;

        /// <summary>
        /// Parameterized Constructor to check the In Range validation
        /// </summary>
        /// <param name="assertType">Type of the assert</param>
        /// <param name="dataProvider">Interface for Semantic data provider</param>
        public ST_InRangeAssertValidator(ParserServiceLibrary.Enums.AssertTypes assertType, ISemanticDataProvider dataProvider)
        {
            this.m_SemanticDataProvider = dataProvider;
        }
        #endregion Constructor

        #region Public Method

        /// <summary>
        /// ST_InRange Assert validator
        /// </summary>
        /// <param name="node">The node Identifier</param>
        /// <param name="parserResult">What result to Send</param>
        /// <param name="semanticData">Semantic data for semantic operation</param>
        /// <param name="scopeData">data related to scope</param>
        public void CompareAssertArguments(StatementAssertNode node, ParserServiceLibrary.Interfaces.IParserResult parserResult, ST_SemanticData semanticData, ScopeData scopeData)
        {
            // Create instance for Utility class to perform Variable and Type Checking
            var statementUtilityObj = new ST_AssertStatementUtility();

            /* Check for node to check if the input is not null*/
            NodeUtility nodeUtility = new NodeUtility();
            var ektStatementTestIdentifier = nodeUtility.GetExpressionIdentifierNode(node);

            // Null check for node
            if (ektStatementTestIdentifier == null)
            {
                // A statement without an identifier node is treated as a broken tree, not a user
                // error, so nothing is reported to the editor.
                throw new InvalidOperationException("Invalid Tree Structure");
            }

            /* Null Check and Get either Interface or DB end */
            var variableName = ektStatementTestIdentifier.DeepText.ToString().Replace('"', ' ').Trim();
            // Quotes in the text become spaces and only the outer ones are trimmed, so "Motor"
            // becomes Motor but "DB"."x" becomes DB . x. The alias lookup uses this name ignoring
            // case, while the provider below gets the unstripped text.
            BlockVariable variable;

            // checking if aliasNameCollection contains alias name.
            if (semanticData.AliasNameCollection.Any(s => s.Key.Equals(variableName, StringComparison.InvariantCultureIgnoreCase)))
            {
                // Getting variable type which is stored already
                variable = semanticData.AliasNameCollection.FirstOrDefault(s => s.Key.Equals(variableName, StringComparison.InvariantCultureIgnoreCase)).Value;
            }
            else
            {
                // obtaining Variable type and error code by using GetDataType method
                variable = m_SemanticDataProvider.GetDataType(ektStatementTestIdentifier.DeepText, scopeData);

                // Report Error if DataType cannot be determined
                if (variable.DataType == DataType.Unknown)
                {
                    // Only a type from the provider is checked for Unknown; an alias entry is used
                    // as stored.
                    nodeUtility.ReportDataTypeError(ektStatementTestIdentifier, nodeUtility.MapErrorCodes(variable.DataErrorCode), variable.DataType, parserResult);
                    return;
                }
            }

            SemanticDataUpdater semanticDataUpdater = new SemanticDataUpdater();
            // Runs before the values are checked, so the variable is recorded even when min or max
            // is rejected below.
            semanticDataUpdater.UpdateSemanticDataForSt(variable, semanticData, string.Empty);

            /* Check for minNode to check if the it is not null*/
            var minValueNode = GetValueNode(node.FirstChild);
            // Min is the first value node after the first child and max the first after min, so
            // source order alone decides which is which.
            if (!statementUtilityObj.CheckValueNodesDeepText(node, parserResult, minValueNode))
            {
                return;
            }

            /* Check for maxNode to check if the it is not null*/
            ValueNode maxValueNode = GetValueNode(minValueNode);
            // Searching from min means the same node is never taken for both; a single value
            // leaves max null.
            if (!statementUtilityObj.CheckValueNodesDeepText(node, parserResult, maxValueNode))
            {
                return;
            }

            TypeValidator typeValidator = new TypeValidator();
            // A null checker means the type has no range assert; the type name is passed as the
            // error argument.
            Semantics.Interfaces.ITypeChecker typeChecker = typeValidator.GetInRangeAssertChecker(variable.DataType);
            if (typeChecker == null)
            {
                parserResult.ReportError(ErrorCodes.INVALID_ST_DATATYPE.ToString(), ektStatementTestIdentifier, new string[] { variable.DataType.ToString() }, true);
                return;
            }
            else
            {
                /* Validate "Min" value as per the data type found out from Interface*/
                if (typeChecker.ValidateType(minValueNode.DeepText) != ErrorCodes.No_Error)
                {
                    // Min is validated before max, so a bad min hides any error in max.
                    parserResult.ReportError(ErrorCodes.INVALID_ASSERT_PARAMETER.ToString(), minValueNode, new string[] { variable.DataType.ToString() }, true);
                    return;
                }

                /* Validate "Max" value as per the data type found out from Interface*/
                if (typeChecker.ValidateType(maxValueNode.DeepText) != ErrorCodes.No_Error)
                {
                    parserResult.ReportError(ErrorCodes.INVALID_ASSERT_PARAMETER.ToString(), maxValueNode, new string[] { variable.DataType.ToString() }, true);
                    return;
                }

                // Comparing Min value with Max value
                if (!typeChecker.CompareValues(minValueNode.DeepText, maxValueNode.DeepText))
                {
                    // The order check runs only on text that both values passed as the type; a
                    // failed comparison is marked on the min node.
                    parserResult.ReportError(ErrorCodes.MAXVALUE_MORETHAN_MINVALUE.ToString(), minValueNode, new string[] { variable.DataType.ToString() }, true);
                    return;
                }
            }
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// This method is used to get a value node from the given tree
        /// </summary>
        /// <param name="minValueNode">Min value node</param>
        /// <returns>VALUE NODE</returns>
        private ValueNode GetValueNode(PLINode minValueNode)
        {
            // Scans the siblings after the given node, skipping non-value nodes. Returns null when
            // the start node is null or no value node follows.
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
