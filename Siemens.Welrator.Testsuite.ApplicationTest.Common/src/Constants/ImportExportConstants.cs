/*
 * Collects the strings shared by testcase import and export: space and quote fragments, a
 * separator for error messages, names for the file path, message, line number and testcase ID
 * values, and two settings paths.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Constants reference for Import/Export
    /// </summary>
    public class ImportExportConstants
    {
        public const string singleSpace = " ";

        public const string Quote = "\"";

        /// <summary>
        /// For error messages
        /// </summary>
        public const string separator = " : ";

        public const string FilePath = "FilePath";
        public const string ErrorMessage = "ErrorMessage";
        public const string LineNumber = "LineNumber";
        public const string TestcaseID = "TestcaseID";

        /// <summary>
        /// Both storage locations are slash-separated settings paths under General/Application, one
        /// for export and one for import.
        /// </summary>
        internal const string DataExportStorageLocation = "General/Application/DataExportStorageLocation";

        internal const string DataImportStorageLocation = "General/Application/DataImportStorageLocation";
    }
}
