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
        VersionErrorCode = InValidVersion,

        // The names the Openness import reads them under; the last three it checks for are never reported.
        InvalidAuthor = InvalidAuthorName,
        InvalidVersion = InValidVersion,
        InvalidTestcase = InValidTestcaseName,
        DuplicateObjects = TestcaseNameNotUniqueInFile,
        TestcaseAlreadyPresent = TestcaseNameNotUniqueInStorage,
        InvalidXmlSchema = 11,
        InvalidCommand = 12,
        InvalidEncoding = 13
    }
}
