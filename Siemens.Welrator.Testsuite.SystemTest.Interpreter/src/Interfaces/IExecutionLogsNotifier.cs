namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces
{
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.CustomEventArgs;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Event side of the logging. The title, close and clear requests carry no data. The feedback
    /// summary, message, file and window events all share MessageEventArgs, whose constructor
    /// rejects blank text.
    /// </summary>
    [CLSCompliant(false)]
    public interface IExecutionLogsNotifier
    {
        /// <summary>
        /// Required to publish Execution Summary Feedback in log window.
        /// </summary>
        event EventHandler<MessageEventArgs> PublishTestResultFeedbackSummary;

        /// <summary>
        /// Required to publish System Test Title in log window.
        /// </summary>
        event EventHandler PublishSystemTestTile;

        /// <summary>
        /// Required to publish Testcase Name in log window.
        /// </summary>
        event EventHandler<TestcaseInfoEventArgs> PublishTestcaseName;

        /// <summary>
        /// Required to publish Step Result in log window.
        /// </summary>
        event EventHandler<StepResultEventArgs> PublishStepResult;

        /// <summary>
        /// Required to publish Message Result in log window.
        /// </summary>
        event EventHandler<MessageEventArgs> PublishMessage;

        /// <summary>
        /// Required to publish Offline Checks Failures.
        /// </summary>
        event EventHandler<OfflineErrorEventArgs> PublishOfflineChecksFailure;

        /// <summary>
        /// Required to publish Close logger message in log window.
        /// </summary>
        event EventHandler PublishCloseLoggerRequest;

        /// <summary>
        /// Required to publish Clear Messages message in log window.
        /// </summary>
        event EventHandler PublishClearMessagesRequest;

        /// <summary>
        /// Required to publish Messages To File.
        /// </summary>
        event EventHandler<MessageEventArgs> PublishMessageToFile;

        /// <summary>
        /// Required to publish Message To Message Window.
        /// </summary>
        event EventHandler<MessageEventArgs> PublishMessageToWindow;
    }
}
