using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Struct which holds information about error in file during read.
    /// </summary>
    internal struct FileErrorInformation
    {
        /// <summary>
        /// Defines the status of the file while reading.
        /// </summary>
        internal FileLoadStatus FileLoadStatus;

        /// <summary>
        /// The error occurred while loading the file.
        /// </summary>
        internal string ErrorMessage;
    }
}
