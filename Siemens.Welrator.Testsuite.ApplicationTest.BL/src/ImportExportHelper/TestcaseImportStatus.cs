namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// Outcome for one testcase. The Warning_ values name the cause of a warning.
    /// </summary>
    public enum TestcaseImportStatus
    {
        TestcaseImportCompletedSuccessfully,
        TestcaseImportCompletedWithWarnings,
        TestcaseImportFailed,
        TestcaseImportInProgress,
        TestcaseImportFailedIncorrectDefinition,
        Warning_InvalidAuthor,
        Warning_InvalidVersion,
        Warning_InvalidScope,

        // The names the import dialog reads the test case events under.
        TestcaseInformation = TestcaseImportInProgress,
        TestcaseInvalid = TestcaseImportFailedIncorrectDefinition,

        // The names the Openness import reads the error-free events under.
        Default = TestcaseImportInProgress,
        Valid = TestcaseImportCompletedSuccessfully
    }
}
