using System;
using System.Windows.Forms;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers._Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers
{
    /// <summary>
    /// Implements the interface used to create, open and save files and perform validations on windows platform
    /// </summary>
    public class WindowsFileSupport : IWindowsFileSupport
    {
        #region Methods
        /// <summary>
        /// creates OpenFileDialog
        /// </summary>
        /// <returns>Returns IFileDialog (Open File Dialog)</returns>
        public IFileDialog CreateOpenFileDialog()
        {
            // Each call wraps a new dialog, so no settings carry over between calls.
            return new OpenFileDialogWrapper(new OpenFileDialog());
        }

        /// <summary>
        /// creates SaveFileDialog
        /// </summary>
        /// <returns>Returns IFileDialog (Save File Dialog)</returns>
        public IFileDialog CreateSaveFileDialog()
        {
            return new SaveFileDialogWrapper(new SaveFileDialog());
        }

        /// <summary>
        /// Checks if the directory path exists
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>True if a valid path else False</returns>
        public bool IsFilePathValidDirectoryPath(string path)
        {
            // Returns false instead of throwing for null, empty or invalid paths, and when access
            // is denied.
            return System.IO.Directory.Exists(path);
        }

        /// <summary>
        /// Checks if file path is valid comparing invalid charactors
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <returns>True if a valid path else False</returns>
        public bool IsFilePathValidFileName(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false; 
            }

            // Only characters from GetInvalidPathChars are rejected. Characters that are invalid
            // only in file names are not checked, and the file does not need to exist.
            if (filePath.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1)
            {
                return false; 
            }

            return true; 
        }

        /// <summary>
        /// Checks if file path/filename exists on the system
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <returns>True if a valid path else False</returns>
        public bool FilePathExists(string filePath)
        {
            // Returns false for directories, for null or invalid paths and when access is denied,
            // rather than throwing.
            return System.IO.File.Exists(filePath);
        }

        #endregion Methods
    }
}
