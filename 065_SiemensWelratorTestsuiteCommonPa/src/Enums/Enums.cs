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
        InRange
    }
}
