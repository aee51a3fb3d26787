/*
 * Closes a step. Interpret walks up from the end node to the enclosing StatementStepNode and
 * stamps that node and its name onto the result gathered during the step. It then hands the result
 * to the logs publisher, so every statement result must already be collected when this runs.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.StatementInterpreters
{
    using System;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;

    internal class EndStepStatementInterpreter
    {
        private readonly IExecutionLogsPublisher m_ExecutionPublisher;

        public EndStepStatementInterpreter(IExecutionLogsPublisher logsPublihser)
        {
            m_ExecutionPublisher = logsPublihser ?? throw new ArgumentNullException(nameof(logsPublihser));
        }

        internal bool Interpret(EndStepNode node, StepExecutionResult stepExecutionResult)
        {
            if(stepExecutionResult == null)
            {
                throw new ArgumentNullException(nameof(stepExecutionResult));
            }

            // Get Step node.
            var stepNode = node.GetParentOf(typeof(StatementStepNode));

            // Get Step name.
            var stepName = ((StatementStepNode)stepNode).GetStepName();

            // Publish Step Name and Result.
            stepExecutionResult.StepNode = stepNode;
            stepExecutionResult.StepName = stepName;
            // The publisher receives the same object that was just filled in, so StepNode and
            // StepName must be set before this call.
            m_ExecutionPublisher.LogStepResults(stepExecutionResult);

            // This always returns true, because failures travel in the published result and not in
            // the return value.
            return true;
        }
    }
}
