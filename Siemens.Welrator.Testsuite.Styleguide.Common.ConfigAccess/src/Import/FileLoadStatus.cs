namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import
{
    /// <summary>
    /// This enum describes the file read status.
    /// </summary>
    public enum FileLoadStatus
    {
        /// <summary>
        /// Valid is 0, so a default-initialised status reads as Valid.
        /// </summary>
        Valid,
        PathError,
        XmlError,
        ReadError,

        // the names the import workflows set and read
        Success = Valid,
        FileExist = Valid,
        FileNotExists = PathError,
        LoadError = ReadError,
        InvalidFile = XmlError,
    }
}
