namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum
{
    /// <summary>
    /// Information is value 0, so an unset LogMessageType holds Information.
    /// </summary>
    public enum MessageType
    {
        Information,
        Warning,
        Error,
        Success,
        Exception,
        // the summary line the publisher sends to the test result view
        Normal,
        // the names the result view and the log file read the messages under
        Message = Information,
        Text = Normal,
        ExecutionSummary = Exception,
        FileReset
    }
}
