using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Reads an import file. The content comes back untyped, so callers must know the concrete type
    /// this implementation returns.
    /// </summary>
    internal interface IReader
    {
        /// <summary>
        /// Reads the content of the specifed file.
        /// </summary>
        /// <param name="path">The location of the file.</param>
        /// <param name="errorCode">The error code of the read operation.</param>
        /// <returns>The content of the file else null.</returns>
        object ReadFromFile(string path, out ExportImportErrorCode errorCode);
    }
}
