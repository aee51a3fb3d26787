/*
 * Executes an assignment statement against the execution runtime. Interpret finds the identifier
 * node, resolves its name through the semantic data's alias collection, gets the assigned value
 * from NodeUtility, and writes that value's text with IExecutionRuntime.WriteData. The four caught
 * runtime exception types are not rethrown: each becomes an AssignStatementResult added to the
 * shared StepExecutionResult, which is also marked Fail so the step's end can report it.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.StatementInterpreters
{
    using System;
    using System.Linq;
    using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
    using Siemens.Welrator.Testsuite.Common.NodeCreator;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
    using Siemens.Welrator.Testsuite.Common.Semantics;
    using Siemens.Renrebex.Testsuite.Runtime.Interfaces;
    using Siemens.Welrator.Testsuite.SystemTest.Common.OpcUaCustomException;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

    internal class AssignStatementInterpreter
    {
        private ST_SemanticData m_SemanticData;

        private IExecutionRuntime m_ExecutionRuntime;

        /// <summary>
        /// The step result is shared with the other statements of the same step. Unlike the other
        /// two arguments it is not null-checked, yet every catch branch below writes to it, so
        /// callers must pass one whenever the write can throw.
        /// </summary>
        private readonly StepExecutionResult m_StepExecutioResult;

        public AssignStatementInterpreter(ST_SemanticData semanticData, IExecutionRuntime runtime, StepExecutionResult stepExecutioResult)
        {
            m_SemanticData = semanticData ?? throw new ArgumentNullException(nameof(semanticData));
            m_ExecutionRuntime = runtime ?? throw new ArgumentNullException(nameof(runtime));
            m_StepExecutioResult = stepExecutioResult;
        }

        internal bool Interpret(StatementAssignNode statementNode)
        {
            // The null-conditionals let a null statement or a childless node reach the
            // InvalidOperationException below instead of failing with a NullReferenceException.
            ExpressionIdentifierNode expressionIdentifierNode = statementNode?.FirstChild?.GetNextSibOf<ExpressionIdentifierNode>();

            if(expressionIdentifierNode == null)
            {
                throw new InvalidOperationException("expressionIdentifierNode is expected");
            }

            string variableName = GetVariableName(expressionIdentifierNode);
            var valueToBeAssigned = new NodeUtility().GetAssignedValue(expressionIdentifierNode);

            // A missing value returns false without adding a statement result, so the step status
            // is left unchanged.
            if (valueToBeAssigned == null)
            {
                return false;
            }

            // WriteData's own result is passed straight through. Only the four exception types
            // below are caught, and any other exception reaches the caller.
            try
            {
                return m_ExecutionRuntime.WriteData(variableName, valueToBeAssigned.DeepText);
            }
            catch (SessionException sessionException)
            {
                // A SessionException is the only case recorded as Error. Read and write failures
                // are recorded as Fail and conversion failures as Inconclusive, but the step
                // itself is set to Fail in all four cases.
                var assignStatementResult = new AssignStatementResult
                {
                    MemberName = variableName,
                    Node = expressionIdentifierNode,
                    StatementExecutionStatus = StatementExecutionStatus.Error,
                    RuntimeErrorCode = sessionException.ErrorCode
                };

                m_StepExecutioResult.StatementResults.Add(assignStatementResult);
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Fail;
                return false;
            }
            catch (ReadException readException)
            {
                var assignStatementResult = new AssignStatementResult
                {
                    MemberName = variableName,
                    Node = expressionIdentifierNode,
                    StatementExecutionStatus = StatementExecutionStatus.Fail,
                    RuntimeErrorCode = readException.ErrorCode,
                };

                m_StepExecutioResult.StatementResults.Add(assignStatementResult);
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Fail;
                return false;
            }
            catch (WriteException writeException)
            {
                var assignStatementResult = new AssignStatementResult
                {
                    MemberName = variableName,
                    Node = expressionIdentifierNode,
                    StatementExecutionStatus = StatementExecutionStatus.Fail,
                    RuntimeErrorCode = writeException.ErrorCode
                };

                m_StepExecutioResult.StatementResults.Add(assignStatementResult);
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Fail;
                return false;
            }
            catch (ConversionException conversionException)
            {
                var assignStatementResult = new AssignStatementResult
                {
                    MemberName = variableName,
                    Node = expressionIdentifierNode,
                    StatementExecutionStatus = StatementExecutionStatus.Inconclusive,
                    RuntimeErrorCode = conversionException.ErrorCode
                };

                m_StepExecutioResult.StatementResults.Add(assignStatementResult);
                m_StepExecutioResult.StepExecutionStatus = StepExecutionStatus.Fail;
                return false;
            }
        }

        /// <summary>
        /// Double quotes are replaced by spaces and the text is trimmed only for the alias lookup,
        /// so a quoted "Motor" is looked up as Motor. On a case-insensitive key match the alias's
        /// NameInEditor is returned; otherwise the raw identifier text comes back with its quotes
        /// intact.
        /// </summary>
        private string GetVariableName(ExpressionIdentifierNode expressionIdentifierNode)
        {
            var assignVariable = expressionIdentifierNode.DeepText.ToString().Replace('"', ' ').Trim();

            if(m_SemanticData.AliasNameCollection.Any(s => (s.Key.Equals(assignVariable, StringComparison.InvariantCultureIgnoreCase))))
            {
                // This repeats the Any match. If several keys differ only by case, the first one
                // in enumeration order wins.
                return m_SemanticData.AliasNameCollection.FirstOrDefault(s => (s.Key.Equals(assignVariable, StringComparison.InvariantCultureIgnoreCase))).Value.NameInEditor;
            }

            return expressionIdentifierNode.DeepText.ToString();
        }
    }
}
