namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums
{
    public enum ParseSource
    {
        InsertAction,
        CommentAction,
        UncommentAction
    }
    /// <summary>
    /// Comparison kinds an assertion can use.
    /// </summary>
    public enum AssertTypes
    {
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        InRange,

        // The names the interpreter and the range validator read the range assert under.
        Range = InRange,
        like = InRange
    }
}
