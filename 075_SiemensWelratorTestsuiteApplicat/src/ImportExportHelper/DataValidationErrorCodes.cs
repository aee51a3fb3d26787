namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// Validation failures found while reading testcases. None is 0, which is also the enum's
    /// default value.
    /// </summary>
    public enum DataValidationErrorCodes
    {
        None = 0,
        MissingTestcaseName = 1,
        InValidTestcaseName = 2,
        InvalidAuthorName = 3,
        InvalidScope = 4,
        NullScope = 5,
        InValidVersion = 6,
        MissingBeginTestCaseKeyword = 7,
        MissingEndTestCaseKeyword = 8,
        TestcaseNameNotUniqueInFile = 9,
        TestcaseNameNotUniqueInStorage = 10,

        // The names the import dialog reads the property errors under.
        ScopeErrorCode = InvalidScope,
        AuthorErrorCode = InvalidAuthorName,
        VersionErrorCode = InValidVersion
    }
}
