/*
 * Holds the keyword strings that delimit an exported test case file. A TEST_CASE and END_TEST_CASE
 * pair surrounds each record, a PROPERTY and END_PROPERTY pair surrounds its attributes, and six
 * attribute keys name the property lines.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper
{
    /// <summary>
    /// Import Export Keywords
    /// </summary>
    internal class ImportExportKeywords
    {

        #region testsuite keywords

        public const string BeginTestcase = "TEST_CASE";
        public const string EndTestcase = "END_TEST_CASE";
        //Properties block
        public const string BeginProperty = "PROPERTY";
        public const string EndProperty = "END_PROPERTY";

        //Attribute
        public const string Author = "AUTHOR";
        public const string Version = "VERSION";
        public const string Comment = "COMMENT";
        public const string ServerAddress = "SERVER_ADDRESS";
        public const string FolderPath = "FOLDER_PATH";
        public const string SelectedServerInterface = "SELECTED_SERVER_INTERFACE";

        #endregion

    }
}
