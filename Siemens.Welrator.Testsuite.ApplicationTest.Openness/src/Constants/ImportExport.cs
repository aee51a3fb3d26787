namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.Constants
{
    /// <summary>
    /// It holds the import export constants.
    /// </summary>
    class ImportExport
    {
        /// <summary>
        /// Holds the name of the path argument.
        /// </summary>
        internal const string Path = "path";

        /// <summary>
        /// Prevents a default instance of the <see cref="ImportExport"/> class from being created.
        /// </summary>
        private ImportExport()
        {
        }
    }
}
