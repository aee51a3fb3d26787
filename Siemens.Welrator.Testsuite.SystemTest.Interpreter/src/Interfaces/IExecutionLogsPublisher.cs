namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces
{
    using System;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Welrator.Testsuite.Common.NodeCreator;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// Call side of the logging. LogMessage takes its arguments in the order of the
    /// MessageEventArgs constructor, with parameters and node optional. LogToFile and LogToWindow
    /// take only text, type and parent. LogOfflineChecksFailure takes the same pair as
    /// OfflineErrorEventArgs, errors first. LogTestResultFeedbackSummary takes plain text. The
    /// end-step interpreter calls LogStepResults only after setting StepNode and StepName on the
    /// result.
    /// </summary>
    [CLSCompliant(false)]
    public interface IExecutionLogsPublisher
    {
        /// <summary>
        /// Method to add result feedback to Feedback tab.
        /// </summary>
        /// <param name="message">message to add</param>
        void LogTestResultFeedbackSummary(string message);

        /// <summary>
        /// Method to add Feedback tab note.
        /// </summary>
        void LogSystemTestTitle();

        /// <summary>
        /// Method to add name of testcase.
        /// </summary>
        /// <param name="testcaseBrowsable">Testcase name</param>
        void LogTestcaseName(IBrowsable testcaseBrowsable);

        /// <summary>
        /// Method to add result feedback to Feedback tab.
        /// </summary>
        /// <param name="stepResult">Step execution results.</param>
        void LogStepResults(StepExecutionResult stepResult);

        /// <summary>
        /// Method to log Message Information.
        /// </summary>
        /// <param name="message">message information to log</param>
        /// <param name="messageType">Type of Message</param>
        /// <param name="parent">type of parent tab where message needs to log</param>
        void LogMessage(string message, MessageType messageType, MessageCellParentType parent, object[] parameters = null, IPLINode node = null);

        /// <summary>
        /// Method to log Offline Checks Failure.
        /// </summary>
        /// <param name="errorMessages">errorMessages</param>
        void LogOfflineChecksFailure(IList<ErrorMessage> errorMessages, string message);

        /// <summary>
        /// LogToFile.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="messageType">messageType</param>
        /// <param name="parent">parent</param>
        void LogToFile(string message, MessageType messageType, MessageCellParentType parent);

        /// <summary>
        /// LogToWindow.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="messageType">messageType</param>
        /// <param name="parent">parent</param>
        void LogToWindow(string message, MessageType messageType, MessageCellParentType parent);

        /// <summary>
        /// Method to clear messages.
        /// </summary>
        void ClearMessages();

        /// <summary>
        /// Method to close logger.
        /// </summary>
        void CloseLogger();
    }
}
