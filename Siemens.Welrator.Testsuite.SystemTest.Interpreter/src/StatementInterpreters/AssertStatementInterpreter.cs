/*
 * Evaluates one assert statement of a test script against a live variable. Interpret reads the
 * variable through the execution runtime, converts the expected value (or the two range bounds)
 * into that variable's data type, compares them with AssertComparator, and appends an
 * AssertStatementResult to the shared step result. Interpret sets m_CompareNode, m_AssertType,
 * m_VariableName and m_ReadData, and the private helpers read them, so Interpret must run first
 * for every statement. Most error paths record a result with an error status, mark the step Failed
 * and return false. A comparison that completes returns true even when the assertion itself fails.
 */
using System;
using System.Linq;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Common.OpcUaCustomException;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Utility;
using Siemens.Renrebex.Testsuite.Runtime.Converters;
using Siemens.Renrebex.Testsuite.Runtime.DataModel;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.StatementInterpreters
{
    /// <summary>
    /// A single instance can interpret many statements in turn, because Interpret overwrites all
    /// per-statement fields each time.
    /// </summary>
    internal class AssertStatementInterpreter
    {
        /// <summary>
        /// Resolved name used both for the runtime read and as MemberName in every result for the
        /// current statement.
        /// </summary>
        private string m_VariableName;
        /// <summary>
        /// Parsed in Interpret. When parsing fails, TryParse leaves the enum's default value here,
        /// and that value is what the syntax-error result records.
        /// </summary>
        private AssertTypes m_AssertType;
        /// <summary>
        /// Live value for the current statement. Its DataType and TypeId drive every conversion and
        /// comparison, so the helpers that use it are valid only after a successful read.
        /// </summary>
        private RuntimeData m_ReadData;
        private ST_SemanticData m_SemanticData;
        private IExecutionRuntime m_ExecutionRuntime;
        /// <summary>
        /// Supplied by the caller, so results from successive statements accumulate in the same
        /// StatementResults list.
        /// </summary>
        private StepExecutionResult m_StepExecutioResult;
        private NodeUtility m_NodeUtility;
        /// <summary>
        /// The data type value converter
        /// </summary>
        private ST_DataValueConverter m_ValueConverter;

        /// <summary>
        /// The assert comparator
        /// </summary>
        private AssertComparator m_AssertComparator;

        /// <summary>
        /// Node holding the assert keyword. Results for comparator failures point at it, rather
        /// than at the variable, to mark the keyword as the faulty part.
        /// </summary>
        private IPLINode m_CompareNode;

        /// <summary>
        /// initializes an instance of assert interpreter
        /// </summary>
        /// <param name="semanticData">semantic data</param>
        /// <param name="runtime">execution runtime</param>
        public AssertStatementInterpreter(ST_SemanticData semanticData, IExecutionRuntime runtime, StepExecutionResult stepExecutioResult)
        {
            // Only these two arguments are checked for null; a null step result fails later, when
            // the first result is added.
            m_SemanticData = semanticData ?? throw new ArgumentNullException("semanticData");
            m_ExecutionRuntime = runtime ?? throw new ArgumentNullException("runtime");
            m_NodeUtility = new NodeUtility();
            m_ValueConverter = new ST_DataValueConverter();
            m_AssertComparator = new AssertComparator();
            m_StepExecutioResult = stepExecutioResult;
        }

        /// <summary>
        /// interpret assert statement
        /// </summary>
        /// <param name="statementNode">assert node instance for the current statement </param>
        /// <returns> result of assert statement execution </returns>
        internal bool Interpret(StatementAssertNode statementNode)
        {
            // Cleared first so a statement that returns early cannot reuse a value read for an
            // earlier statement.
            m_ReadData = null;
            // The assert keyword is the first IdentifierNode sibling after FirstChild. If it is
            // missing, Interpret returns false without recording any result.
            this.m_CompareNode = statementNode.FirstChild.GetNextSibOf(typeof(IdentifierNode));

            if (this.m_CompareNode == null)
            {
                return false;
            }
          
            // Matching ignores case, so "inrange" parses as InRange. A null DeepText yields a null
            // string, which TryParse rejects.
            if (!System.Enum.TryParse(this.m_CompareNode.DeepText?.ToString(), true, out m_AssertType))
            {

                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = string.Empty,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.SyntaxError,
                    Node = this.m_CompareNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = FeedbackWindow.OpcUa_Bad_InvalidOperation

                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                return false;
            }
            // A missing variable identifier is treated as a malformed tree and thrown, not
            // recorded as a statement result.
            ExpressionIdentifierNode expressionIdentifierNode = statementNode.FirstChild.GetNextSibOf<ExpressionIdentifierNode>();
            if (expressionIdentifierNode == null)
            {
                throw new InvalidOperationException("expressionIdentifierNode is expected");
            }
            m_VariableName = GetVariableName(expressionIdentifierNode);


            // Each runtime exception carries its own ErrorCode into the result. Session and
            // connection failures map to ConnectionError, and read failures map to ReadError.
            try
            {
                m_ReadData = m_ExecutionRuntime.ReadData(m_VariableName);
                // A null read returns false without adding a result or changing the step status.
                if (m_ReadData == null)
                {
                    return false;
                }
            }
            catch (SessionException ex)
            {
                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.ConnectionError,
                    Node = expressionIdentifierNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = ex.ErrorCode
                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                return false;

            }
            catch (ConnectionException ex)
            {
                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.ConnectionError,
                    Node = expressionIdentifierNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = ex.ErrorCode
                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                return false;

            }
            catch (ReadException ex)
            {
                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.ReadError,
                    Node = expressionIdentifierNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = ex.ErrorCode
                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                return false;

            }

            // InRange needs two bounds; every other assert type compares against one expected
            // value.
            if (m_AssertType == AssertTypes.InRange)
            {
                return AssertInRangeStatements(statementNode, expressionIdentifierNode);                

            }
            else
            {

                return AssertDefaultStatements(statementNode, expressionIdentifierNode);

            }

        }

        /// <summary>
        /// Converts the value assigned to the identifier node, compares it with the live value,
        /// then formats both as script text for the result. Returns false if any step fails; each
        /// helper has already recorded why.
        /// </summary>
        private bool AssertDefaultStatements(StatementAssertNode statementNode, ExpressionIdentifierNode expressionIdentifierNode)
        {
            var value = m_NodeUtility.GetAssignedValue(expressionIdentifierNode);
            if (!GetOpcUaCompatibleValues(value, expressionIdentifierNode, out dynamic convertedValue))
            {
                return false;
            }
            bool expected = false;
            string expectedValue;
            string actualValue;


            try
            {
                // The comparator takes its expected values as an array, here holding a single
                // element. If it throws InvalidOperationException, that is reported as a syntax
                // error on the keyword node.
                expected = m_AssertComparator.CompareValues(
                       m_AssertType,
                       m_ReadData.value,
                       new object[] { convertedValue },
                       m_ReadData.DataType);
            }

            catch (InvalidOperationException)
            {

                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.SyntaxError,
                    Node = m_CompareNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = FeedbackWindow.OpcUa_Bad_InvalidOperation
                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                return false;

            }


            // Formatting runs after the comparison, so a formatting failure records only a
            // syntax-error result, and the comparison outcome is never reported.
            if (!GetSystemTestCompatibleValues(expressionIdentifierNode, convertedValue, out expectedValue))
            {
                return false;
            }

            if (!GetSystemTestCompatibleValues(expressionIdentifierNode, m_ReadData.value, out actualValue))
            {
                return false;
            }


            // The status reflects the comparison outcome. RuntimeErrorCode is left unset because
            // nothing went wrong at runtime.
            m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
            {
                MemberName = m_VariableName,
                ActualValue = actualValue,
                ExpectedValue = new string[] { expectedValue },
                StatementExecutionStatus = expected ? StatementExecutionStatus.Success : StatementExecutionStatus.Failed,
                Node = expressionIdentifierNode,
                AssertionType = m_AssertType

            });


            // True means the statement was evaluated. Whether the assertion held is recorded in
            // the result, not in this return value.
            return true;
        }

        /// <summary>
        /// The lower bound is the first ValueNode found from FirstChild, and the upper bound is the
        /// next ValueNode after it. Unlike the default path, all three values are formatted before
        /// comparing, so a formatting failure stops the comparison from running.
        /// </summary>
        private bool AssertInRangeStatements(StatementAssertNode statementNode, ExpressionIdentifierNode expressionIdentifierNode)
        {
            ValueNode lowBound = m_NodeUtility.GetValueNode(statementNode.FirstChild);
            ValueNode highBound = m_NodeUtility.GetValueNode(lowBound);

            if (!GetOpcUaCompatibleValues(lowBound, expressionIdentifierNode, out dynamic convertedLowBoundValue))
            {
                return false;
            }
            // Passing a separate error code lets a type mismatch in the upper bound be reported
            // apart from the lower bound, which gets the helper's default code.
            if (!GetOpcUaCompatibleValues(highBound, expressionIdentifierNode, out dynamic convertedHighBoundValue, FeedbackWindow.Opcua_BadTypeExpValue2MisMatch))
            {
                return false;
            }

            string lowerBoundValue, upperBoundValue, actualValue;

            if (!GetSystemTestCompatibleValues(expressionIdentifierNode, convertedLowBoundValue, out lowerBoundValue))
            {
                return false;
            }
            if (!GetSystemTestCompatibleValues(expressionIdentifierNode, convertedHighBoundValue, out upperBoundValue))
            {
                return false;
            }
            if (!GetSystemTestCompatibleValues(expressionIdentifierNode, m_ReadData.value, out actualValue))
            {
                return false;
            }
            bool expected = false;
            try
            {
                // The bounds are passed in order, low first and high second; the comparator
                // receives them in that order.
                expected = m_AssertComparator.CompareValues(
                AssertTypes.InRange,
                m_ReadData.value,
                new object[] { convertedLowBoundValue, convertedHighBoundValue },
                m_ReadData.DataType);
            }
            catch (InvalidOperationException)
            {
                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.SyntaxError,
                    Node = m_CompareNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = FeedbackWindow.OpcUa_Bad_InvalidOperation

                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                return false;
            }

            // ExpectedValue lists both bounds in the same low-then-high order, for display next to
            // the actual value.
            m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
            {
                MemberName = m_VariableName,
                ActualValue = actualValue,
                ExpectedValue = new string[] { lowerBoundValue, upperBoundValue },
                StatementExecutionStatus = expected ? StatementExecutionStatus.Success : StatementExecutionStatus.Failed,
                Node = expressionIdentifierNode,
                AssertionType = AssertTypes.InRange
            });
            return true;
        }

        /// <summary>
        /// Replaces double quotes with spaces and trims, so a quoted name such as "Speed" (with
        /// quotes) becomes Speed. An alias whose key matches that name, ignoring case, is then
        /// resolved to its NameInEditor.
        /// </summary>
        private string GetVariableName(ExpressionIdentifierNode expressionIdentifierNode)
        {
            string variableName = expressionIdentifierNode.DeepText.ToString().Replace('"', ' ').Trim();
            // The Any check ensures FirstOrDefault finds a pair, so Value is never read from a
            // default entry. If keys differ only in case, the first one found wins.
            if (m_SemanticData.AliasNameCollection.Any(s => s.Key.Equals(variableName, StringComparison.InvariantCultureIgnoreCase)))
            {
                return m_SemanticData.AliasNameCollection
                .FirstOrDefault(s => s.Key.Equals(variableName, StringComparison.InvariantCultureIgnoreCase))
                .Value
                .NameInEditor;
            }

            else
            {
                // Without an alias match, the original text is returned, quotes included, not the
                // trimmed name used for the lookup.
                return expressionIdentifierNode.DeepText.ToString();
            }
        }

        /// <summary>
        /// Converts a node's script text into the live variable's OPC UA data type, so it needs
        /// m_ReadData from a successful read. Conversion and write errors point at the value node
        /// and use the caller's error code when given, otherwise the first-value mismatch code. An
        /// unsupported data type points at the variable node instead.
        /// </summary>
        private bool GetOpcUaCompatibleValues(IPLINode valueNode, ExpressionIdentifierNode expressionIdentifierNode, out object convertedValue, string errorCode = "")
        {
            try
            {
                convertedValue = m_ValueConverter.GetOpcUaCompatibleValue(valueNode.DeepText, m_ReadData.DataType, m_ReadData.TypeId);
            }
            catch (WriteException)
            {
                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.DeviationError,
                    Node = valueNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = String.IsNullOrWhiteSpace(errorCode) ? FeedbackWindow.Opcua_BadTypeExpValue1MisMatch : errorCode
                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                // The out parameter must be assigned on every return path, so failures hand back
                // null alongside false.
                convertedValue = null;
                return false;

            }
            catch (ConversionException)
            {
                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.SyntaxError,
                    Node = valueNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = String.IsNullOrWhiteSpace(errorCode) ? FeedbackWindow.Opcua_BadTypeExpValue1MisMatch : errorCode
                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                convertedValue = null;
                return false;

            }
            catch (InvalidOperationException)
            {
                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.SyntaxError,
                    Node = expressionIdentifierNode,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = FeedbackWindow.Opcua_BadDatatypeNotSupported
                }); ;
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                convertedValue = null;
                return false;

            }

            return true;
        }

        /// <summary>
        /// Converts an OPC UA value back into script-style text for the result, using the live
        /// variable's data type. Only WriteException is caught here; any other exception from the
        /// converter propagates to Interpret's caller.
        /// </summary>
        private bool GetSystemTestCompatibleValues(IPLINode node, dynamic inputValue, out string convertedValue)
        {

            try
            {
                // A new converter is created for each call; m_ValueConverter is not used here.
                ST_DataValueConverter converter = new ST_DataValueConverter();
                convertedValue = converter.GetSTCompatibleValue(inputValue, this.m_ReadData.DataType);
            }
            catch (WriteException)
            {
                m_StepExecutioResult.StatementResults.Add(new AssertStatementResult()
                {
                    MemberName = m_VariableName,
                    ActualValue = "",
                    ExpectedValue = new string[] { },
                    StatementExecutionStatus = StatementExecutionStatus.SyntaxError,
                    Node = node,
                    AssertionType = m_AssertType,
                    RuntimeErrorCode = FeedbackWindow.Opcua_BadTypeExpValue1MisMatch
                }); ;

                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Failed;
                convertedValue = null;
                return false;
            }

            // On success, convertedValue holds the formatted text that is stored in the result's
            // ActualValue or ExpectedValue.
            return true;
        }
    }
}
