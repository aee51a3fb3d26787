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
        Exception
    }
}
