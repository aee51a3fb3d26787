namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the DefaultValueForV16.
    /// </summary>
    internal class DefaultValueForV16
    {
        /// <summary>
        /// Defines the TestcaseDelimiter.
        /// </summary>
        internal const string TestcaseDelimiter = "_";

        /// <summary>
        /// Defines the testcase data filler.
        /// </summary>
        internal const string TestcaseData = "VAR" +
                                             "\r\n" +
                                             "\r\n" +
                                             "END_VAR" +
                                             "\r\n" +
                                             "\r\n" +
                                             "STEP: \"Step name\"" +
                                             "\r\n" +
                                             "\r\n" +
                                             "END_STEP";

        /// <summary>
        /// Defines the metainfo schema with default value.
        /// </summary>
        internal const string MetaInfoSchema = "<MetaInfo><Attribute key = \"SchemaVersion\" value=\"16.1.0\" />" +
                            "<Attribute key = \"Author\" value=\"\" />" +
                            "<Attribute key = \"Version\" value=\"0.1\" />" +
                            "<Attribute key = \"Comment\" value=\"\" /></MetaInfo>";
        /// <summary>
        /// default internal application info containing constant attribute.
        /// </summary>
        internal const string ApplicationInternalInfo = "<ApplicationInfo><Attribute key=\"FoldingInformation\" value=\"\"/></ApplicationInfo>";

        /// <summary>
        /// Defines the DefaultFileName.
        /// </summary>
        internal const string DefaultFileName = "TSTestCases.TAT";

        /// <summary>
        /// Extension for testcase export file.
        /// </summary>
        internal const string ExportFileExtension = ".tat";

        /// <summary>
        /// Default version which is used to initialize MetaInfo.
        /// </summary>
        internal const double DefaultVersion = 0.1;

        /// <summary>
        /// the minimum value of version
        /// </summary>
        internal const double MinVersionValue = 0;

        /// <summary>
        /// the maximum value of version
        /// </summary>
        internal const double MaxVersionValue = 99.99;

        /// <summary>
        /// Author name rule for V17
        ///  Maximum number of characters allowed for an author is 125 characters.
        /// </summary>
        internal const int MaxAuthorNameLength = 125;
    }
}
