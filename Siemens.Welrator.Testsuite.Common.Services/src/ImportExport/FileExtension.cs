namespace Siemens.Welrator.Testsuite.Common.Services.ImportExport
{
    /// <summary>
    /// Enum to specify the different file types in the system.
    /// </summary>
    public enum FileExtension
    {
        /// <summary>
        /// file format : .*xml
        /// </summary>
        Xml,

        /// <summary>
        /// file format : .*xlsx
        /// </summary>
        Xlsx,

        /// <summary>
        /// unknown extension
        /// </summary>
        Unknown
    }
}
