using System;

using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.StatementInterpreters;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter
{
    /// <summary>
    /// A visitor to visit all semantically analyzed logical nodes
    /// </summary>
    /// <remarks>Test behavior definition : Interpretation of logical nodes for Logical code generation
    /// Implemented for nodes :
    /// Logical representation generation for testscript step keyword "STEP"
    /// Logical representation generation for testscript statement generation
    /// </remarks>
    internal class InterpreterVisitor : ISystemTestTreeVisitor
    {
        private ST_SemanticData m_SemanticData;
        private IExecutionLogsPublisher m_ExecutionPublisher;
        private IExecutionRuntime m_ExecutionRuntime;
        /// <summary>
        /// Shared by the assign and assert interpreters of the current step, and handed to the
        /// end-step interpreter when that step closes.
        /// </summary>
        private StepExecutionResult m_StepExecutioResult;

        /// <summary>
        /// Creates the interpreter visitor
        /// </summary>
        /// <param name="semanticData">holds semantical data which includes symboltable dictionary</param>
        /// <param name="logsPublihser"> logger to report interpretation logs</param>
        /// <param name="runtime">runtime to execute on target</param>
        /// <exception cref="ArgumentNullException">if the argument is null</exception>
        public InterpreterVisitor(ST_SemanticData semanticData, IExecutionLogsPublisher logsPublihser, IExecutionRuntime runtime)
        {
            m_SemanticData = semanticData ?? throw new ArgumentNullException(nameof(semanticData));
            m_ExecutionPublisher = logsPublihser ?? throw new ArgumentNullException(nameof(logsPublihser));
            m_ExecutionRuntime = runtime ?? throw new ArgumentNullException(nameof(runtime));
            // One fresh result per visitor. Each EndStepNode replaces it, so the values never
            // carry from one step into the next.
            m_StepExecutioResult = new StepExecutionResult();
        }

        /// <summary>
        /// Visits alias statement node
        /// </summary>
        /// <param name="node">node StatementAliasNode</param>
        /// <returns>The execution result; true if success, false if fail/inconclusive</returns>
        public bool Visit(StatementAliasNode node)
        {
            // Alias interpretation gets the logs publisher but not the step result, so aliases add
            // nothing to the step outcome.
            var InterpreterI = new AliasStatementInterpreter(m_SemanticData, m_ExecutionPublisher, m_ExecutionRuntime);
            return InterpreterI.Interpret(node);
        }

        /// <summary>
        /// Visits step statement node
        /// </summary>
        /// <param name="node">node StatementStepNode</param>
        /// <returns>The execution result; true if success, false if fail/inconclusive</returns>
        public bool Visit(StatementStepNode node)
        {
            // The step keyword does no work here. Returning true keeps traversal going; the step's
            // progress text is published by TestcaseInterpreter before the visit.
            return true;
        }

        /// <summary>
        /// Visits assign statement node
        /// </summary>
        /// <param name="node">node StatementAssignNode</param>
        /// <returns>The execution result; true if success, false if fail/inconclusive</returns>
        public bool Visit(StatementAssignNode node)
        {
            // Gets the current step's result object, the same one the end-step interpreter later
            // receives.
            var InterpreterI = new AssignStatementInterpreter(m_SemanticData, m_ExecutionRuntime, m_StepExecutioResult);
            return InterpreterI.Interpret(node);
        }

        /// <summary>
        /// Visits wait statement node
        /// </summary>
        /// <param name="node">node StatementWaitNode</param>
        /// <returns>The execution result; true if success, false if fail/inconclusive</returns>
        public bool Visit(StatementWaitNode node)
        {
            // Wait interpretation gets neither the runtime nor the publisher, so it never reaches
            // the target.
            var InterpreterI = new WaitStatementInterpreter();
            return InterpreterI.Interpret(node);
        }

        /// <summary>
        /// Visits assert statement node
        /// </summary>
        /// <param name="node">node StatementAssertNode</param>
        /// <returns>The execution result; true if success, false if fail/inconclusive</returns>
        public bool Visit(StatementAssertNode node)
        {
            var InterpreterI = new AssertStatementInterpreter(m_SemanticData, m_ExecutionRuntime, m_StepExecutioResult);
            return InterpreterI.Interpret(node);
        }

        /// <summary>
        /// Visits end step node
        /// </summary>
        /// <param name="node">node EndStepNode</param>
        /// <returns>The execution result; true if success, false if fail/inconclusive</returns>
        public bool Visit(EndStepNode node)
        {
            // The end step's own outcome is discarded and this visit always returns true. A
            // failing end step therefore never stops execution.
            var Interpreter = new EndStepStatementInterpreter(m_ExecutionPublisher);
            Interpreter.Interpret(node, m_StepExecutioResult);

            // once the end step is executed resetting the step execution result to fresh data for next step
            m_StepExecutioResult = new StepExecutionResult();
            return true;
        }
    }
}
