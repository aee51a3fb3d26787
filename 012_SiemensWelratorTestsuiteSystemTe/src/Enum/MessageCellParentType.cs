namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum
{
    /// <summary>
    /// None is value 0, so an unset MessageCellParent holds None.
    /// </summary>
    public enum MessageCellParentType
    {
        None, // Default
        Testcase,
        SystemTest
    };
}
