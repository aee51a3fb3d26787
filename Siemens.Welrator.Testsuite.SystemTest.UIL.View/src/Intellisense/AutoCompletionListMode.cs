namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Different modes of the intellisense list
    /// </summary>
    internal enum AutoCompletionListMode
    {
        /// <summary>
        /// Undefined mode
        /// </summary>
        Undef = 0,

        /// <summary>
        /// Filter the intellisense list matching items
        /// </summary>
        MatchingOnly,

        /// <summary>
        /// Shows full list of intellisense
        /// </summary>
        FullList
    }
}
