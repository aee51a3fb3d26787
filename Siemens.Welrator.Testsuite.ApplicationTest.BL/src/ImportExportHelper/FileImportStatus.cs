namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// Outcome of importing one whole file.
    /// </summary>
    public enum FileImportStatus
    {
        FileImportCompletedSuccessfully,
        FileImportCompletedWithWarnings,
        FileImportCompletedWithError,
        FileImportFailed,
        FileImportNotStarted,

        // The name the import dialog reads the event that starts a file under.
        FileInformation = FileImportNotStarted
    }
}
