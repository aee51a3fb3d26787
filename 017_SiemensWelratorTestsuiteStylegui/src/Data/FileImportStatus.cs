namespace Siemens.Welrator.Testsuite.Styleguide.BL.Data
{
    public enum FileImportStatus
    {
        /// <summary>
        /// None is the zero value, so an unset status reads as None.
        /// </summary>
        None,
        FileImportStarted,
        FileImportFinished,
        ContentNotUniqueInFile,
        ContentNotUniqueInStorage
    }

    public enum RulesetImportStatus
    {
        None,
        RulesetImportFailed,
        RulesetImportInProgress,
        RulesetImportFinished,
        RulesetImportSaving
    }
}
