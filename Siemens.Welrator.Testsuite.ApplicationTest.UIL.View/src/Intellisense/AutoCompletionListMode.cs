namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Suggestion list display mode
    /// </summary>
    internal enum AutoCompletionListMode
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undef,

        /// <summary>
        /// Only automatic suggertions which begins with the user input
        /// </summary>
        MatchingOnly,

        /// <summary>
        /// Complete list for automatic and mannual suggertions
        /// </summary>
        FullList
    }
}
