namespace Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers._Interfaces
{
    /// <summary>
    /// Provides windows file dialogs and file path utility methods
    /// </summary>
    public interface IWindowsFileSupport
    {
        /// <summary>
        /// creates OpenFileDialog
        /// </summary>
        /// <returns>Returns IFileDialog (Open File Dialog)</returns>
        IFileDialog CreateOpenFileDialog();

        /// <summary>
        /// creates SaveFileDialog
        /// </summary>
        /// <returns>Returns IFileDialog (Save File Dialog)</returns>
        IFileDialog CreateSaveFileDialog();

        /// <summary>
        /// Determines if the directory path exists on the system
        /// </summary>
        /// <param name="path">Directory path</param>
        /// <returns>True if a valid directory else False</returns>
        bool IsFilePathValidDirectoryPath(string path);

        /// <summary>
        /// Determines if the filename is a valid filename, comparing invalid charactors
        /// </summary>
        /// <param name="filePath">filename with path </param>
        /// <returns>True if a valid path else False</returns>
        bool IsFilePathValidFileName(string filePath);

        /// <summary>
        /// Determines if the file path/filename exists on the system
        /// </summary>
        /// <param name="filePath">full file path name</param>
        /// <returns>True if a valid path else False</returns>
        bool FilePathExists(string filePath);
    }
}
