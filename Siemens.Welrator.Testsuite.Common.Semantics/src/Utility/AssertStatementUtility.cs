using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Model;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility
{
    /// <summary>
    /// This class contains the overloaded methods to get the member data type
    /// </summary>
    internal class AssertStatementUtility
    {
        /// <summary>
        /// Gives member data type for the given member name
        /// </summary>
        /// <param name="node">Assert statement node</param>
        /// <param name="selectedScope">Refers to the scope of the selected block where large single compile is invoked</param>
        /// <param name="semanticData">Stores assert statement properties</param>
        /// <param name="targetDataProvider">target data provider</param>
        /// <param name="errorCode">Error code will be assigned if the any error occurs</param>
        /// <param name="dataProvider">Instance value of MemberDataProvider</param>
        /// <returns>Returns the data type for member name</returns>
        internal DataType GetDataType(StatementAssertNode node, IBrowsable selectedScope, SemanticData semanticData, ITargetDataProvider targetDataProvider, out ErrorCodes errorCode, out MemberDataProvider dataProvider)
        {
            // Both out parameters are set first, so they hold values on every path. On the alias
            // path the caller gets a fresh provider and NoError.
            dataProvider = new MemberDataProvider();
            errorCode = ErrorCodes.NoError;
            // An alias match takes precedence over the scope lookup. DataType.NONE means no alias
            // matched.
            var type = this.GetMemberFromAliasCollection(node, semanticData);
            if (type == DataType.NONE)
            {
                var identiferNode = ((PLINode)node).FirstChild.GetNextSibOf(typeof(ExpressionIdentifierNode));
                if (identiferNode == null)
                {
                    throw new System.InvalidOperationException(nameof(GetDataType));
                }
                // The identifier text is passed as written, and errorCode is set by the provider
                // lookup.
                return dataProvider.GetDataType(identiferNode.DeepText, selectedScope, targetDataProvider, out errorCode);
            }
            return type;
        }

        /// <summary>
        /// Gives member data type for a given member name
        /// </summary>
        /// <param name="node">Assert statement node</param>
        /// <param name="semanticData">Stores assert statement properties</param>
        /// <returns>Returns the data type as string</returns>
        internal DataType GetMemberFromAliasCollection(StatementAssertNode node, SemanticData semanticData)
        {
            // The first ExpressionIdentifierNode among the assert's children names the variable.
            // An assert without one throws.
            var typeNode = ((PLINode)node).FirstChild.GetNextSibOf(typeof(ExpressionIdentifierNode));
            if (typeNode == null)
            {
                throw new System.InvalidOperationException(nameof(typeNode));
            }
            string variableName = typeNode.DeepText;
            // Alias names are matched without regard to case. If keys differ only by case, the
            // first one in enumeration order wins.
            if (semanticData.AliasNameCollection.Any(s => s.Key.ToLower().Equals(variableName.ToLower())))
            {
                return semanticData.AliasNameCollection.FirstOrDefault(s => s.Key.ToLower().Equals(variableName.ToLower())).Value.DataType;
            }
            return DataType.NONE;
        }

        /// <summary>
        /// Check the datatype with comparison type in assert statement
        /// </summary>
        /// <param name="dataType">DataType of variable</param>
        /// <param name="comparisionType">Comparison type in assert statement</param>
        /// <returns>True, if it is valid attribute combination else false</returns>
        internal bool IsValidArgument(DataType dataType, string comparisionType)
        {
            // The comparison name is parsed ignoring case, so "equals" matches AssertTypes.Equal.
            Enum.TryParse<AssertTypes>(comparisionType, true, out AssertTypes type);
            // BOOL, STRING and WSTRING values allow only Equals and NotEquals. Every other data
            // type accepts any comparison.
            if (IsDataTypeValueNonComparable(dataType) && type != AssertTypes.Equal && type != AssertTypes.NotEqual)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives whether the given variable data type is valid or not
        /// </summary>
        /// <param name="dataType">Data type of the variable</param>
        /// <returns>True, if datatype values is non compartable else false</returns>
        private static bool IsDataTypeValueNonComparable(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.BOOL:
                case DataType.STRING:
                    return true;
                default:
                    // WSTRING is checked in the default branch, which gives the same result as
                    // listing it as a case.
                    return dataType == DataType.WSTRING;
            }
        }

        /// <summary>
        /// Check whether deep text in the value node
        /// </summary>
        /// <param name="node">statement assert node</param>
        /// <param name="parserResult">parser result</param>
        /// <param name="valueNode">value node</param>
        /// <returns>True, if value node is not empty else false</returns>
        internal bool CheckValueNodesDeepText(Siemens.Automation.CommonServices.TextEditor.Tree.PLINode node, IParserResult parserResult, Siemens.Automation.CommonServices.TextEditor.IPLINode valueNode)
        {
            // A null value node and empty text both report MissingValue on the statement's first
            // child. Whitespace-only text counts as present.
            if (valueNode != null && !string.IsNullOrEmpty(valueNode.DeepText))
            {
                return true;
            }
            parserResult.ReportError(nameof(ErrorCodes.MissingValue), node.FirstChild, new[] { string.Empty }, false);
            return false;
        }
    }
}
