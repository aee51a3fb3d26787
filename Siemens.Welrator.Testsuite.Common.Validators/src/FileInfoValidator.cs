/*
 * Classifies a FileInfo into a single result. The full path is checked first for length,
 * existence, access and a file name, and only a path that passes has the length of each folder
 * segment checked. A null argument throws ArgumentNullException.
 */
using System;
using System.IO;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Common.Validators
{
    public class FileInfoValidator
    {
        /// <summary>
        /// Per-segment limit used by ValidateDirectory; it is compared with &gt;, so a
        /// 248-character segment still passes.
        /// </summary>
        private const int MaximumDirectoryName = 248;
        private const int MaximumFilePath = 260;

        /// <summary>
        /// Validates the fileInfo for its maximum length and if the files can be accessed.
        /// </summary>
        /// <param name="fileInfo">Information about the file to test</param>
        /// <returns>Validation result based on length and smooth access of the file name</returns>
        public FileInfoValidationResult Validate(FileInfo fileInfo)
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("fileInfo");
            }

            var filePathResult = ValidateFilePath(fileInfo.FullName);

            // The directory check only runs once the path check returns Valid, which needs the
            // file to exist; a 300-character path returns FilePathTooLong without it.
            return filePathResult == FileInfoValidationResult.Valid
                ? ValidateDirectory(fileInfo.DirectoryName)
                : filePathResult;
        }

        private FileInfoValidationResult ValidateDirectory(string fileInfoDirectoryName)
        {
            // Splits on the platform separator and flags any one segment over 248 characters, e.g.
            // a 250-character folder name inside a 258-character path.
            var isDirectoryTooLong = fileInfoDirectoryName
                .Split(Path.DirectorySeparatorChar)
                .Any(directory => directory.Length > MaximumDirectoryName);

            return isDirectoryTooLong
                ? FileInfoValidationResult.DirectoryTooLong
                : FileInfoValidationResult.Valid;
        }

        private FileInfoValidationResult ValidateFilePath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return FileInfoValidationResult.PathError;
            }
            if (filePath.Length > MaximumFilePath)
            {
                return FileInfoValidationResult.FilePathTooLong;
            }

            FileInfoValidationResult validationResult;

            if (File.Exists(filePath))
            {
                try
                {
                    // The result is discarded because the call only probes access; only
                    // UnauthorizedAccessException maps to AuthorizationError, and other exceptions
                    // propagate.
                    File.GetAccessControl(filePath);
                    validationResult = FileInfoValidationResult.Valid;
                }
                catch (UnauthorizedAccessException)
                {
                    validationResult = FileInfoValidationResult.AuthorizationError;
                }
            }
            else
            {
                var fileName = Path.GetFileName(filePath);

                // A path ending in a separator, such as C:\data\, has an empty file name.
                if (string.IsNullOrEmpty(fileName))
                {
                    return FileInfoValidationResult.FileNameMissingError;
                }

                validationResult = FileInfoValidationResult.FileNotExist;
            }

            return validationResult;
        }
    }

    public enum FileInfoValidationResult
    {
        Valid,
        PathError,
        AuthorizationError,
        FileNameMissingError,
        FileNotExist,
        DirectoryTooLong,
        FilePathTooLong,

        // The names the Openness import reads these results under.
        NotReadable = AuthorizationError,
        Empty = FileNameMissingError,
        // The names 052's import reads them under.
        NotAccessible = AuthorizationError,
        NullOrEmpty = FileNameMissingError
    }
}
