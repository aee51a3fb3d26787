using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility
{
    /// <summary>
    /// Utility for Assert statement.
    /// </summary>
    internal class ST_AssertStatementUtility
    {
        /// <summary>
        /// validates whether argiven element is a valid argument to the assert statement.
        /// </summary>
        /// <param name="dataType">Variable datatype.</param>
        /// <param name="comparisionType">comparision type.</param>
        /// <returns>true if valid; false otherwise</returns>
        internal bool IsValidArgument(DataType dataType, string comparisionType)
        {
            // The parse result is ignored. An unknown comparison text leaves type at the enum's
            // default (zero) value.
            Enum.TryParse(comparisionType, true, out Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums.AssertTypes type);

            // UINT, STRING and WSTRING are accepted only with IsTrue or IsFalse. Every other type
            // passes with any assert type.
            if (!IsValidDataType(dataType) && (type != ParserServiceLibrary.Enums.AssertTypes.Equal && type != ParserServiceLibrary.Enums.AssertTypes.NotEqual))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validaies deep text of every value node.
        /// </summary>
        /// <param name="node"> Node.</param>
        /// <param name="parserResult">Parser results.</param>
        /// <param name="valueNode">Value Node.</param>
        /// <returns>true if valid; false otherwise</returns>
        internal bool CheckValueNodesDeepText(PLINode node, IParserResult parserResult, IPLINode valueNode)
        {
            if (valueNode != null && !string.IsNullOrEmpty(valueNode.DeepText))
            {
                return true;
            }

            // The error goes on the statement's first child because the value node may be null.
            parserResult.ReportError(ErrorCodes.EMPTY_INPUT.ToString(), node.FirstChild, new[] { string.Empty }, true);
            return false;
        }

        private bool IsValidDataType(DataType dataType)
        {
            if (dataType == DataType.UINT || dataType == DataType.STRING || dataType == DataType.WSTRING)
            {
                return false;
            }

            return true;
        }
    }
}
