namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// keywords to be used for Import/export of testcases
    /// </summary>
    public static class ImportExportKeywords
    {
        /// <summary>
        /// begin testcase keyword for testcase export
        /// </summary>
        public const string BeginTestcase = "TEST_CASE";

        /// <summary>
        /// end testcase keyword for testcase export
        /// </summary>
        public const string EndTestcase = "END_TEST_CASE";

        /// <summary>
        /// begin property keyword for testcase export
        /// </summary>
        public const string BeginProperty = "PROPERTY";

        /// <summary>
        /// end property keyword for testcase export
        /// </summary>
        public const string EndProperty = "END_PROPERTY";

        /// <summary>
        /// author keyword for testcase export
        /// </summary>
        public const string Author = "AUTHOR";

        /// <summary>
        /// version keyword for testcase export
        /// </summary>
        public const string Version = "VERSION";

        /// <summary>
        /// testcase scope keyword for testcase export
        /// </summary>
        public const string Scope = "SCOPE";

        /// <summary>
        /// comment keyword for testcase export
        /// </summary>
        public const string Comment = "COMMENT";
    }
}
