using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.CustomEventArgs;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement
{
    /// <summary>
    /// class to deal with ExecutionLogsPublisher.
    /// </summary>
    class ExecutionLogsPublisher : IExecutionLogsPublisher, IExecutionLogsNotifier
    {
        /// <summary>
        /// LogTestResultFeedbackSummary publisher to publish when message is logged to feedback window.
        /// </summary>
        public event EventHandler<MessageEventArgs> PublishTestResultFeedbackSummary;

        /// <summary>
        /// ClearMessages publisher to publish when message is cleared from feedback window.
        /// </summary>
        public event EventHandler PublishClearMessagesRequest;

        /// <summary>
        /// CloseLogger publisher to publish when call stack is closed.
        /// </summary>
        public event EventHandler PublishCloseLoggerRequest;

        /// <summary>
        /// SystemTestTile publisher to publish log system test title.
        /// </summary>
        public event EventHandler PublishSystemTestTile;

        /// <summary>
        /// TestcaseName publisher to publish log testcase name.
        /// </summary>
        public event EventHandler<TestcaseInfoEventArgs> PublishTestcaseName;

        /// <summary>
        /// StepResult publisher to publish log step result.
        /// </summary>
        public event EventHandler<StepResultEventArgs> PublishStepResult;

        /// <summary>
        /// LogMessage publisher to publish log message.
        /// </summary>
        public event EventHandler<MessageEventArgs> PublishMessage;

        /// <summary>
        /// OfflineChecksFailure publisher to publish if offline checks failed.
        /// </summary>
        public event EventHandler<OfflineErrorEventArgs> PublishOfflineChecksFailure;

        /// <summary>
        /// MessageToFile publisher to publish if message is logged to file.
        /// </summary>
        public event EventHandler<MessageEventArgs> PublishMessageToFile;

        /// <summary>
        /// LogToWindow publisher to publish if message is logged to window.
        /// </summary>
        public event EventHandler<MessageEventArgs> PublishMessageToWindow;

        /// <summary>
        /// Called to clear Execution Errors message
        /// </summary>
        public void ClearMessages()
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null invocation. With no subscribers,
            // every method in this class does nothing.
            var eventHandler = PublishClearMessagesRequest;
            if (eventHandler != null)
            {
                // Handlers run synchronously on the caller's thread; an exception in one
                // propagates to the caller and stops the handlers after it.
                eventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called to close logger over call stack.
        /// </summary>
        public void CloseLogger()
        {
            var eventHandler = PublishCloseLoggerRequest;
            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Logs the results to all of allowed target
        /// </summary>
        /// <param name="message">log message</param>
        /// <param name="messageType">Type of the message</param>
        /// <param name="parent">Parent of the message.</param>
        /// <param name="parameters">Event params</param>
        /// <param name="node">EventHandler to be triggered when the message cell gets double clicked</param>
        public void LogMessage(string message, MessageType messageType, MessageCellParentType parent, object[] parameters = null, Automation.CommonServices.TextEditor.IPLINode node = null)
        {
            // PublishMessage is separate from the file-only and window-only events below;
            // listeners choose their target by which event they subscribe to.
            var eventHandler = PublishMessage;
            if (eventHandler != null)
            {
                // parameters and node are forwarded as given and are null when omitted.
                eventHandler(this, new MessageEventArgs(message, messageType, parent, parameters, node));
            }
        }

        /// <summary>
        /// Logs the Execution errors with the error message list
        /// </summary>
        /// <param name="errorMessages">Error message list</param>
        /// <param name="message">Error message to be logged</param>
        public void LogOfflineChecksFailure(IList<ErrorMessage> errorMessages, string message)
        {
            var eventHandler = PublishOfflineChecksFailure;
            if (eventHandler != null)
            {
                eventHandler(this, new OfflineErrorEventArgs(errorMessages, message));
            }
        }

        /// <summary>
        /// Logs the result of the step
        /// </summary>
        /// <param name="stepResult">New call stack step</param>
        public void LogStepResults(StepExecutionResult stepResult)
        {
            var eventHandler = PublishStepResult;
            if (eventHandler != null)
            {
                eventHandler(this, new StepResultEventArgs(stepResult));
            }
        }

        /// <summary>
        /// Saves the Sytemtest tile to be logged at the beginning of each SystemTest
        /// </summary>
        public void LogSystemTestTitle()
        {
            var eventHandler = PublishSystemTestTile;
            if (eventHandler != null)
            {
                // Carries no data; subscribers decide what title to log.
                eventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Saves the Testcase name
        /// </summary>
        /// <param name="testcaseBrowsable">Testcase browsable</param>
        public void LogTestcaseName(IBrowsable testcaseBrowsable)
        {
            var eventHandler = PublishTestcaseName;
            if (eventHandler != null)
            {
                // The browsable is forwarded unchecked, so a null value reaches subscribers.
                eventHandler(this, new TestcaseInfoEventArgs(testcaseBrowsable));
            }
        }

        /// <summary>
        /// Log Message in Feedback window under "Test result" tab.
        /// </summary>
        /// <param name="message">Message to log</param>
        public void LogTestResultFeedbackSummary(string message)
        {
            var eventHandler = this.PublishTestResultFeedbackSummary;
            if (eventHandler != null)
            {
                // Message type and parent are fixed to Normal and SystemTest; callers cannot
                // change them.
                eventHandler(this, new MessageEventArgs(message, MessageType.Normal, MessageCellParentType.SystemTest));
            }
        }

        /// <summary>
        /// Logs the message to the file.
        /// </summary>
        /// <param name="message">Log message.</param>
        /// <param name="messageType">type of the message(Normal, Warning, Error).</param>
        /// <param name="parent">Parent of the message.</param>
        public void LogToFile(string message, MessageType messageType, MessageCellParentType parent)
        {
            var eventHandler = PublishMessageToFile;
            if (eventHandler != null)
            {
                // Only PublishMessageToFile subscribers are notified; window subscribers do not
                // see this message.
                eventHandler(this, new MessageEventArgs(message, messageType, parent));
            }
        }

        /// <summary>
        /// Logs the result to the feedback window only
        /// </summary>
        /// <param name="message">log message</param>
        /// <param name="messageType">Type of the message</param>
        /// <param name="parent">Parent of the message.</param>
        public void LogToWindow(string message, MessageType messageType, MessageCellParentType parent)
        {
            var eventHandler = PublishMessageToWindow;
            if (eventHandler != null)
            {
                // Only PublishMessageToWindow subscribers are notified; nothing is written to file
                // here.
                eventHandler(this, new MessageEventArgs(message, messageType, parent));
            }
        }
    }
}
