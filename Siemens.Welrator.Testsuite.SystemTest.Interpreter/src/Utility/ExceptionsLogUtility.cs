/*
 * Turns the four runtime error types (connection, read, write and conversion) into execution log
 * messages, each keyed by its own resource name and carrying the exception's ErrorCode and the
 * optional tree node for locating the message. Any other exception type is rethrown, which is why
 * AliasStatementInterpreter filters its catch to exactly these four before calling here.
 */
using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.SystemTest.Common.OpcUaCustomException;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.Utility
{
    /// <summary>
    /// Utility to log connection exceptions
    /// </summary>
    internal class ExceptionsLogUtility
    {
        /// <summary>
        /// Method to log connection exceptions
        /// </summary>
        /// <param name="exception"> ConnectionException object</param>
        /// <param name="executionPublisher">  IExecutionLogsPublisher</param>
        /// <param name="node"> PLINode instance</param>
        internal void LogException(Exception exception, IExecutionLogsPublisher executionPublisher, IPLINode node = null)
        {
            // Exception and publisher are required; node may be null and is forwarded unchanged to
            // LogMessage.
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            if (executionPublisher == null)
            {
                throw new ArgumentNullException("executionPublisher");
            }


            // Every branch logs with message type Exception under a Testcase parent and passes the
            // ErrorCode as the only format argument.
            if (exception is ConnectionException)
            {
                ConnectionException connException = exception as ConnectionException;
                executionPublisher.LogMessage("Execution_ReconnectError", Enum.MessageType.Exception,
                    Enum.MessageCellParentType.Testcase, new object[] { connException.ErrorCode }, node);
            }
            else if (exception is ReadException)
            {
                ReadException readException = exception as ReadException;
                executionPublisher.LogMessage("Execution_ReadOperationError", Enum.MessageType.Exception,
                    Enum.MessageCellParentType.Testcase, new object[] { readException.ErrorCode }, node);
            }
            else if (exception is WriteException)
            {
                WriteException writeException = exception as WriteException;
                executionPublisher.LogMessage("Execution_WriteOperationError", Enum.MessageType.Exception,
                    Enum.MessageCellParentType.Testcase, new object[] { writeException.ErrorCode }, node);
            }
            else if (exception is ConversionException)
            {
                ConversionException conversionException = exception as ConversionException;
                // The resource key refers to a write because AliasStatementInterpreter only
                // catches a ConversionException around WriteData.
                executionPublisher.LogMessage("Execution_ConversionErrorWrite", Enum.MessageType.Exception,
                    Enum.MessageCellParentType.Testcase, new object[] { conversionException.ErrorCode }, node);
            }
            else
            {
                // Unrecognised types propagate to the caller instead of being logged;
                // AliasStatementInterpreter's exception filter never sends one here.
                throw exception;
            }
        }
        /*End of void LogException*/
    }
}
/*End of Class ExceptionsLogUtility*/
