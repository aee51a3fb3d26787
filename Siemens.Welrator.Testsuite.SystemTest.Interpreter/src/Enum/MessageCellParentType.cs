namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum
{
    /// <summary>
    /// None is value 0, so an unset MessageCellParent holds None.
    /// </summary>
    public enum MessageCellParentType
    {
        None, // Default
        Testcase,
        SystemTest,
        // the names the result view and the log file read the parents under
        DoNotPrint = None,
        TestCase = Testcase,
        TestcaseMessageCell = Testcase,
        SystemTestMessageCell = SystemTest
    };
}
