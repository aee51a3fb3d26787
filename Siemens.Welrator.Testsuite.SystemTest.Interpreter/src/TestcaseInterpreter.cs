/*
 * Runs a semantically checked test case against a target device and reports the outcome as an
 * ExecutionStatus. Interpret first connects through the runtime with the scope data. It then logs
 * when more than one session exists, requires the device type to match one of two accepted
 * strings, and requires the operating mode to equal the run constant; a failed type or mode check
 * disconnects and returns its own status. InterpretStatements then walks the logical node chain
 * with one InterpreterVisitor, so assign and assert results collect in a shared step result until
 * an end-step node publishes it. Communication exceptions are mostly logged and turned into
 * statuses instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Common.OpcUaCustomException;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Utility;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter
{
    /// <summary>
    /// Inerprets the logical nodes genrated and semantically analyzed by generation interpretation.
    /// </summary>
    [System.CLSCompliant(false)]
    public class TestcaseInterpreter
    {
        #region Private Members

        private IExecutionLogsPublisher m_ExecutionPublisher;
        private ST_SemanticData m_SemanticData;
        private IExecutionRuntime m_ExecutionRuntime;
        /// <summary>
        /// Handed to Connect on every run; all four fields are set once in the constructor and
        /// shared by the checks and by the visitor built in InterpretStatements.
        /// </summary>
        private ScopeData m_ScopeData;
        /// <summary>
        /// IsDeviceInRunState accepts the target only when GetPlcState returns exactly this value;
        /// any other value is logged as a precondition error.
        /// </summary>
        const int c_Run_OperatingModeValue = 8;
        #endregion

        #region constructors

        /// <summary>
        /// Creates the test case interpreter
        /// </summary>
        /// <param name="semanticData">holds semantical data which includes symboltable dictionary</param>
        /// <param name="logsPublihser"> logger to report interpretation logs</param>
        /// <param name="runtime">runtime to be interpreted on target</param>
        /// <param name="scopeData">scope data used to connect to the target</param>
        /// <exception cref="ArgumentNullException">if the argument is null</exception>
        public TestcaseInterpreter(ST_SemanticData semanticData, IExecutionLogsPublisher logsPublihser, IExecutionRuntime runtime, ScopeData scopeData)
        {
            // The constructor throws on the first null argument in parameter order; nothing passed
            // later to Interpret is covered by these checks.
            m_SemanticData = semanticData ?? throw new ArgumentNullException(nameof(semanticData));
            m_ExecutionPublisher = logsPublihser ?? throw new ArgumentNullException(nameof(logsPublihser));
            m_ExecutionRuntime = runtime ?? throw new ArgumentNullException(nameof(runtime));
            m_ScopeData = scopeData ?? throw new ArgumentNullException(nameof(scopeData));
        }
        #endregion

        #region public methods

        /// <summary>
        /// interprets logical tree nodes
        /// </summary>
        /// <param name="logicalRoot">root node of the logical tree</param>
        /// <param name="testcaseName">holds the test-suite name</param>
        /// <param name="executionProgress">progress used while executing</param>
        /// <returns>execution result after execution of test case</returns>
        /// <exception cref="ArgumentNullException">if the argument is null</exception>
        public ExecutionStatus Interpret(IPLINode logicalRoot, string testcaseName, IProgress executionProgress)
        {
            // Only logicalRoot is checked here; testcaseName and executionProgress are used as
            // given.
            if (logicalRoot == null)
            {
                throw new ArgumentNullException(nameof(logicalRoot));
            }
            // The progress shows the test case name with a connection message before Connect is
            // attempted.
            executionProgress.Update(new UpdateParameters
            {
                Text = (MultilingualText)testcaseName,
                DetailedText = (MultilingualText)StringResources.FeedbackWindow.Execution_ConnectionMessage
            });

            // No disconnect is needed on this path, since ConnectToServer has already logged the
            // failure and no connection was made.
            if (!ConnectToServer(m_ExecutionRuntime, m_ExecutionPublisher))
            {
                return ExecutionStatus.ConnectionError;
            }

            // As Core runtime should not use any OPCUA, For crucial OPCUA specific executions cast the runtime to OPCUA type and perform the execution.
            var opcuaRuntime = m_ExecutionRuntime as IOpcuaRuntime;

            //check for behaviours like, device type inprunstate
            CheckForExistingSessions(opcuaRuntime, m_ExecutionPublisher);

            // If the runtime does not implement IOpcuaRuntime, the cast above yields null and
            // CheckForExistingSessions throws ArgumentNullException before this check runs.
            if (!IsDeviceSupported(opcuaRuntime, m_ExecutionPublisher))
            {
                // The try/finally below only covers statement interpretation, so each early return
                // after a successful connect must disconnect itself.
                DisconnectFromSever(m_ExecutionRuntime, m_ExecutionPublisher);
                return ExecutionStatus.TargetNotSupported;

            }
            // Reached only for a supported device type; a failed mode read is logged and counts as
            // not running.
            if (!IsDeviceInRunState(opcuaRuntime, m_ExecutionPublisher))
            {
                DisconnectFromSever(m_ExecutionRuntime, m_ExecutionPublisher);
                return ExecutionStatus.TargetNotInRunState;
            }

            // Disconnect runs however InterpretStatements ends. A cancel request leaves
            // as OperationCanceledException, and any exception other than the three caught types
            // also propagates.
            try
            {
                return InterpretStatements(logicalRoot, testcaseName, executionProgress);
            }
            finally
            {
                DisconnectFromSever(m_ExecutionRuntime, m_ExecutionPublisher);
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Returns true without connecting when the runtime is null. Each of the three caught
        /// exception types maps to its own message key carrying the error code; any other exception
        /// reaches the caller of Interpret.
        /// </summary>
        private bool ConnectToServer(IExecutionRuntime opcuaRuntime, IExecutionLogsPublisher logsPublisher)
        {
            try
            {
                if (opcuaRuntime != null)
                {
                    opcuaRuntime.Connect(m_ScopeData);
                }
                return true;
            }
            catch (ConnectionException ex)
            {
                logsPublisher.LogMessage("Execution_BadConnectionError", MessageType.Exception, MessageCellParentType.Testcase, new object[] { ex.ErrorCode });
                return false;
            }
            catch (WriteException ex)
            {
                logsPublisher.LogMessage("Execution_WriteOperationError", MessageType.Exception, MessageCellParentType.Testcase, new object[] { ex.ErrorCode });
                return false;
            }
            catch (ConversionException ex)
            {
                logsPublisher.LogMessage("Execution_ConversionErrorWrite", MessageType.Exception, MessageCellParentType.Testcase, new object[] { ex.ErrorCode });
                return false;
            }
        }

        /// <summary>
        /// Only ConnectionException is caught and logged. Because this also runs in Interpret's
        /// finally block, any other exception thrown by Disconnect would replace the status or
        /// exception already leaving InterpretStatements.
        /// </summary>
        private void DisconnectFromSever(IExecutionRuntime opcuaRuntime, IExecutionLogsPublisher logsPublisher)
        {
            try
            {
                if (opcuaRuntime != null)
                {
                    opcuaRuntime.Disconnect();
                }
            }
            catch (ConnectionException previousException)
            {
                logsPublisher.LogMessage("Execution_ReconnectError", MessageType.Exception, MessageCellParentType.Testcase, new object[] { previousException.ErrorCode });
            }
        }

        /// <summary>
        /// A failed type read is logged through ExceptionsLogUtility and returns false without the
        /// precondition message; an empty or unknown type logs the not-supported precondition
        /// error.
        /// </summary>
        private bool IsDeviceSupported(IOpcuaRuntime opcuaRuntime, IExecutionLogsPublisher logsPublisher)
        {
            if (opcuaRuntime == null)
            {
                throw new ArgumentNullException(nameof(opcuaRuntime));
            }

            if (logsPublisher == null)
            {
                throw new ArgumentNullException(nameof(logsPublisher));
            }

            string currentDevice = string.Empty;
            try
            {
                currentDevice = opcuaRuntime.GetDeviceType();
            }
            catch (Exception exception) when (exception is ConnectionException || exception is WriteException || exception is ReadException)
            {
                var exceptionLogUtility = new ExceptionsLogUtility();
                exceptionLogUtility.LogException(exception, m_ExecutionPublisher);
                return false;
            }

            // The comparison ignores letter case under the invariant culture, so a type that
            // differs from an accepted string only in capitals passes, while one with any extra
            // character, such as a trailing slash, fails.
            if (new List<string>() { "https://www.siemens.com/s7-1500", "https://www.siemens.com/s7-1200" }.Any(s => string.Equals(s, currentDevice, StringComparison.InvariantCultureIgnoreCase)))
            {
                return true;
            }
            else
            {
                logsPublisher.LogMessage("Execution_PreConditionErrors", MessageType.Error, MessageCellParentType.Testcase, new object[] { StringResources.FeedbackWindow.Opcua_DeviceNotSupported});
                return false;
            }
        }

        private bool IsDeviceInRunState(IOpcuaRuntime opcuaRuntime, IExecutionLogsPublisher logsPublisher)
        {
            if (opcuaRuntime == null)
            {
                throw new ArgumentNullException(nameof(opcuaRuntime));
            }

            if (logsPublisher == null)
            {
                throw new ArgumentNullException(nameof(logsPublisher));
            }

            int operatingMode = 0;
            try
            {
                operatingMode = opcuaRuntime.GetPlcState();
            }
            catch (Exception exception) when (exception is ConnectionException || exception is WriteException || exception is ReadException)
            {
                var exceptionLogUtility = new ExceptionsLogUtility();
                exceptionLogUtility.LogException(exception, m_ExecutionPublisher);
                return false;
            }

            if (c_Run_OperatingModeValue.Equals(operatingMode))
            {
                return true;
            }
            else
            {
                logsPublisher.LogMessage("Execution_PreConditionErrors", MessageType.Error, MessageCellParentType.Testcase, new object[] { StringResources.FeedbackWindow.Opcua_DeviceNotInRunState });
                return false;
            }
        }

        /// <summary>
        /// A count above one only adds an information message and never stops execution; for
        /// example, 2 logs it, while 1 or 0 logs nothing. A failed read is logged and otherwise
        /// ignored.
        /// </summary>
        private void CheckForExistingSessions(IOpcuaRuntime opcuaRuntime, IExecutionLogsPublisher logsPublisher)
        {
            if (opcuaRuntime == null)
            {
                throw new ArgumentNullException(nameof(opcuaRuntime));
            }

            if (logsPublisher == null)
            {
                throw new ArgumentNullException(nameof(logsPublisher));
            }

            int currentSessionsCount = 0;
            try
            {
                currentSessionsCount = opcuaRuntime.GetSessionCount();
            }
            catch (Exception exception) when (exception is ConnectionException || exception is WriteException || exception is ReadException)
            {
                var exceptionLogUtility = new ExceptionsLogUtility();
                exceptionLogUtility.LogException(exception, m_ExecutionPublisher);
                return;
            }

            if (currentSessionsCount > 1)
            {
                logsPublisher.LogMessage("Information_SessionCountDisplay", MessageType.Information, MessageCellParentType.Testcase);
            }
        }

        /// <summary>
        /// Follows Next from the root until null. Nodes that do not implement
        /// ISystemTestNodeElement are passed over without a visit or a cancel check.
        /// </summary>
        private ExecutionStatus InterpretStatements(IPLINode logicalRoot, string testcaseName, IProgress executionProgress)
        {
            try
            {
                IPLINode currentNode = logicalRoot;
                // A single visitor serves the whole chain, so the step result it holds carries
                // across statements until an EndStepNode publishes and resets it.
                InterpreterVisitor visitor = new InterpreterVisitor(m_SemanticData, m_ExecutionPublisher, m_ExecutionRuntime);

                while (currentNode != null)
                {
                    if (currentNode is ISystemTestNodeElement visitableNode)
                    {
                        LogExecutionProgress(visitableNode, testcaseName, executionProgress);

                        // A false result from any visit ends the run as StepInconclusive, and no
                        // later node is visited.
                        if (!visitableNode.Accept(visitor))
                        {
                            // Closes the open step first so the result collected so far for that
                            // step is still published.
                            LogInconclusiveStepResult(currentNode, visitor);
                            // stop execution if result is false
                            return ExecutionStatus.StepInconclusive;
                        }

                        // Cancellation is checked only after a successful visit, so the current
                        // node always finishes; the exception leaves through Interpret's finally,
                        // which disconnects.
                        if (executionProgress.IsCancelRequested)
                        {
                            throw new OperationCanceledException();
                        }
                    }

                    currentNode = currentNode.Next;
                }
                // Reached only when every visited node returned true and the chain has ended.
                return ExecutionStatus.Passed;
            }
            catch (Exception exception) when (exception is ConnectionException || exception is WriteException || exception is ReadException)
            {
                // Communication failures during statements are logged and mapped to Error; the
                // disconnect still runs in Interpret.
                var exceptionLogUtility = new ExceptionsLogUtility();
                exceptionLogUtility.LogException(exception, m_ExecutionPublisher);
                return ExecutionStatus.Error;
            }
        }

        /// <summary>
        /// Only step keyword nodes update the progress; their step name is formatted into the
        /// in-progress resource text.
        /// </summary>
        private void LogExecutionProgress(ISystemTestNodeElement visitableNode, string testcaseName, IProgress executionProgress)
        {
            if (visitableNode is StatementStepNode stepKeyWord)
            {
                var stepName = stepKeyWord.GetStepName();
                executionProgress.Update(new UpdateParameters
                {
                    Text = (MultilingualText)testcaseName,
                    DetailedText = (MultilingualText)string.Format(StringResources.FeedbackWindow.Execution_StepInProgress, stepName)
                });
            }
        }

        /// <summary>
        /// Applies only to failed assert and assign nodes, because those are the interpreters the
        /// visitor gives the shared StepExecutionResult. The EndStepNode visit always returns true,
        /// and its result is not used.
        /// </summary>
        private void LogInconclusiveStepResult(IPLINode node, ISystemTestTreeVisitor visitor)
        {
            // GetNextSibOf finds the following EndStepNode; visiting it with the same visitor runs
            // EndStepStatementInterpreter on the collected result and leaves the visitor with a
            // fresh one.
            if (node is StatementAssertNode || node is StatementAssignNode)
            {
                (node.GetNextSibOf(typeof(EndStepNode)) as ISystemTestNodeElement).Accept(visitor);
            }
        }
        #endregion
    }
}
