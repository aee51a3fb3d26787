/*
 * Shared semantic-check helpers for ST statements: finding the identifier child of a statement or
 * expression node, testing a DataType against the names of the Atf and ST supported-type enums,
 * and reporting errors to an IParserResult. ValidateValuePart runs its checks in order:
 * assignability, then a non-empty assigned value, then ValidateValueTypeRange. It stops at the
 * first error it reports. ValidateValueTypeRange picks a checker from TypeValidator by data type
 * and reports either a missing checker or the checker's own error code. The string helpers build
 * message arguments for STRING and WSTRING values, working out the value length by cutting a type
 * prefix and the surrounding quotes.
 */
using System;
using System.Globalization;
using System.Linq;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators;
using CreatorNodeUtility = Siemens.Welrator.Testsuite.Common.NodeCreator.NodeUtility;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility
{
    /// <summary>
    /// Common functionalities  across the classes.
    /// </summary>
    internal class NodeUtility
    {
        /// <summary>
        /// Get Expression Identifier Node.
        /// </summary>
        /// <param name="statementNode">StatementNode node</param>
        /// <returns>Expression Identifier node.</returns>
        /// <exception cref="System.InvalidOperationException">Throws if the node is not as expected.</exception>
        internal ExpressionIdentifierNode GetExpressionIdentifierNode(StatementNode statementNode)
        {
            // A null statement or a null first child falls through the null-conditional chain to
            // null, so callers never get null back from this method; every failed lookup ends in
            // the exception below.
            var identifierNode = statementNode?.FirstChild?.GetNextSibOf<ExpressionIdentifierNode>();
            if (identifierNode == null)
            {
                throw new InvalidOperationException("identifierNode is expected");
            }

            return identifierNode;
        }

        /// <summary>
        /// Get Expression Identifier Node.
        /// </summary>
        /// <param name="statementNode">StatementNode node</param>
        /// <returns>Expression Identifier node.</returns>
        /// <exception cref="System.InvalidOperationException">Throws if the node is not as expected.</exception>
        internal ExpressionIdentifierNode GetExpressionIdentifierNode(ExpressionNode statementNode)
        {
            // Same lookup as the StatementNode overload, for expression nodes: a null node, a
            // missing first child or no identifier match all raise InvalidOperationException.
            var identifierNode = statementNode?.FirstChild?.GetNextSibOf<ExpressionIdentifierNode>();
            if (identifierNode == null)
            {
                throw new InvalidOperationException("identifierNode is expected");
            }

            return identifierNode;
        }

        /// <summary>
        /// Checks the data type supported by Atf.
        /// </summary>
        /// <param name="dataType">Data Type.</param>
        /// <returns>True if the datatype is supported by ATF.</returns>
        internal bool IsDataTypeSupportedByAtf(DataType dataType)
        {
            // Types are matched by name, ignoring case: the DataType's ToString text is compared
            // with every name in Atf_SupportedDataTypes. A DataType counts as supported only if a
            // member with the same spelling exists there. A DataType value with no named member
            // turns into digits through ToString, and digits match no enum name.
            if (!string.IsNullOrEmpty(dataType.ToString()) && Enum.GetNames(typeof(Atf_SupportedDataTypes)).ToList().Any(s => s.ToLower().Equals(dataType.ToString().ToLower())))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks whether data type supported by ST.
        /// </summary>
        /// <param name="dataType">Data Type.</param>
        /// <returns>True if the datatype is supported by ST.</returns>
        internal bool IsDataTypeSupportedByST(DataType dataType)
        {
            // Same case-insensitive name match as the Atf check, against ST_SupportedDataTypes, so
            // DataType.INT is supported here only if that enum has a member spelled INT in any
            // case.
            if (!string.IsNullOrEmpty(dataType.ToString()) && Enum.GetNames(typeof(ST_SupportedDataTypes)).ToList().Any(s => s.ToLower().Equals(dataType.ToString().ToLower())))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports one error for an identifier whose data type lookup failed, and throws first if
        /// the node or the parser result is null. When the type is Invalid, the given code is
        /// reported, with ARRAY as the message argument for INVALID_DATATYPE_ATF and the node's
        /// text for any other code. When a real type came back, the given code is dropped and
        /// INVALID_DATATYPE_MAPPING is reported with the node's text.
        /// </summary>
        internal void ReportDataTypeError(IPLINode expressionNode, ErrorCodes errorCode, DataType dataType, IParserResult parserResult)
        {
            if (expressionNode == null)
            {
                throw new ArgumentNullException(nameof(expressionNode));
            }

            if (parserResult == null)
            {
                throw new ArgumentNullException(nameof(parserResult));
            }

            if (dataType == DataType.Invalid)
            {
                if (errorCode == ErrorCodes.INVALID_DATATYPE_ATF)
                {
                    parserResult.ReportError(errorCode.ToString(), expressionNode, new[] { "ARRAY" }, true);
                }
                else
                {
                    parserResult.ReportError(errorCode.ToString(), expressionNode, new[] { expressionNode.DeepText.ToString() }, true);
                }
            }
            else
            {
                parserResult.ReportError(ErrorCodes.INVALID_DATATYPE_MAPPING.ToString(), expressionNode, new[] { expressionNode.DeepText.ToString() }, true);
            }
        }

        /// <summary>
        /// Translates data-provider error codes to semantic error codes. Only
        /// ARRAY_ELEMENT_DOES_NOT_EXIST becomes INVALID_VARIABLE; NONE and every other provider
        /// value map to NONE.
        /// </summary>
        internal ErrorCodes MapErrorCodes(DataErrorCodes error)
        {
            switch (error)
            {
                case DataErrorCodes.NONE:
                    return ErrorCodes.NONE;
                case DataErrorCodes.ARRAY_ELEMENT_DOES_NOT_EXIST:
                    return ErrorCodes.INVALID_VARIABLE;
                default:
                    return ErrorCodes.NONE;
            }
        }

        /// <summary>
        /// Order matters here. A read-only variable is reported as ISREADONLY and nothing else is
        /// checked. An absent or empty assigned value is reported as EMPTY_INPUT on the identifier
        /// before any type check, because ValidateValueTypeRange reads valueNode.DeepText without a
        /// null test.
        /// </summary>
        internal void ValidateValuePart(ExpressionIdentifierNode expressionIdentifierNode, BlockVariable variable, IParserResult parserResult, DataType dataType)
        {
            if (!variable.IsVariableAssignable)
            {
                parserResult.ReportError(ErrorCodes.ISREADONLY.ToString(), expressionIdentifierNode, new[] { string.Empty }, true);
                return;
            }

            var valueNode = new CreatorNodeUtility().GetAssignedValue(expressionIdentifierNode);
            if (valueNode == null || string.IsNullOrEmpty(valueNode.DeepText))
            {
                parserResult.ReportError(ErrorCodes.EMPTY_INPUT.ToString(), expressionIdentifierNode, new[] { string.Empty }, true);
                return;
            }

            ValidateValueTypeRange(expressionIdentifierNode, valueNode, parserResult, dataType);
        }

        /// <summary>
        /// Validates the value text against the checker for the data type. When no checker exists
        /// for the type, INVALID_DATATYPE_MAPPING is reported on the identifier with an empty
        /// argument. Otherwise, any checker result other than NONE is reported on the value node
        /// itself, with the result code as the error id and the upper-cased type name as the
        /// argument.
        /// </summary>
        internal void ValidateValueTypeRange(IPLINode expressionIdentifierNode, ValueNode valueNode, IParserResult parserResult, DataType dataType)
        {
            var typeValidator = new TypeValidator();
            var tagCaller = typeValidator.GetCheckerBasedOnType(dataType);
            if (tagCaller == null)
            {
                parserResult.ReportError(ErrorCodes.INVALID_DATATYPE_MAPPING.ToString(), expressionIdentifierNode, new[] { string.Empty }, true);
                return;
            }

            var validationResult = tagCaller.ValidateType(valueNode.DeepText);
            if (validationResult != ErrorCodes.NONE)
            {
                parserResult.ReportError(validationResult.ToString(), valueNode, new[] { dataType.ToString().ToUpper() }, true);
            }
        }

        /// <summary>
        /// Gets the additional text for error message based on data type.
        /// </summary>
        /// <param name="errorCode">ErrorCodes.</param>
        /// <param name="valueNode">Value node.</param>
        /// <param name="maxlength">maximum string length.</param>
        /// <returns>Error Code.</returns>
        internal object[] GetAdditionalTextForErrorMessageForStringAndWString(ErrorCodes errorCode, IPLINode valueNode, int maxlength, DataType dataType)
        {
            object[] error;
            // Only INVALID_VALUE gets three arguments: the type name as written, the computed
            // value length and the allowed maximum. Any other code gets just the upper-cased type
            // name. For example, STRING with the text 'abcdef' and maxlength 4 gives {"STRING", 6,
            // 4}.
            if (errorCode == ErrorCodes.INVALID_VALUE)
            {
                error = new object[] { dataType.ToString(), GetValueStringLength(valueNode.DeepText, dataType), maxlength };
            }
            else
            {
                error = new[] { dataType.ToString().ToUpper() };
            }

            return error;
        }

        /// <summary>
        /// Computes the Expected value string length.
        /// </summary>
        /// <param name="value">Value to compute.</param>
        /// <param name="dataType">Data Type.</param>
        /// <returns>The string length.</returns>
        private int GetValueStringLength(string value, DataType dataType)
        {
            // A null value counts as length 0.
            if (value == null)
            {
                return 0;
            }

            var stringValue = value;

            // WSTRING text always loses its first eight characters (the enum name plus one), so
            // WSTRING#'ab' becomes 'ab'; text shorter than that makes Substring throw. STRING text
            // is cut the same way only when it starts with string#, in any case, so an unprefixed
            // 'ab' is kept whole. The final length then drops 2 for the quotes, giving 2 in both
            // examples.
            if (dataType == DataType.WSTRING)
            {
                stringValue = value.Substring(Enum.GetName(typeof(DataType), DataType.WSTRING).Length + 1, value.Length - (Enum.GetName(typeof(DataType), DataType.WSTRING).Length + 1));
            }
            else if (dataType == DataType.STRING && value.ToLower(CultureInfo.InvariantCulture).StartsWith("string#"))
            {
                stringValue = value.Substring(Enum.GetName(typeof(DataType), DataType.STRING).Length + 1, value.Length - (Enum.GetName(typeof(DataType), DataType.STRING).Length + 1));
            }

            // Remove single quotes
            return stringValue.Length - 2;
        }
    }
}
