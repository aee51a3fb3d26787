using System;
using System.IO;

namespace Siemens.Welrator.Testsuite.Common.Validators
{
    public class FolderPathValidator
    {
        /// <summary>
        /// Validates if a folder path is valid
        /// </summary>
        /// <param name="folderPath">The folder path to validate</param>
        /// <returns>A validation result</returns>
        public FolderPathValidationResult Validate(string folderPath)
        {
            // A null path is treated like an empty or blank one.
            var trimPath = folderPath?.Trim();
            if (string.IsNullOrEmpty(trimPath))
            {
                return FolderPathValidationResult.PathEmpty;
            }

            if (trimPath.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                return FolderPathValidationResult.PathInvalid;
            }

            // Check that folder name and path are not too long for NTFS file system
            if (trimPath.Length > 260)
            {
                // A trimmed path of 260 characters still passes, and 261 returns here.
                return FolderPathValidationResult.PathTooLong;
            }

            // Check that folder path exists.
            if(!Directory.Exists(trimPath))
            {
                return FolderPathValidationResult.PathDoesNotExists;
            }

            // Check if folder has write access. 
            try
            {
                // Creates a randomly named file with a one-byte buffer that is deleted on close,
                // so the probe leaves nothing behind. Existence is checked first, so a missing
                // folder is reported as such. Only UnauthorizedAccessException is mapped, and
                // other IO errors propagate.
                using (var fs = File.Create(Path.Combine(trimPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                {
                }
            }
            catch (UnauthorizedAccessException)
            {
                return FolderPathValidationResult.PathNotAccessible;
            }

            return FolderPathValidationResult.NoError;
        }
    }

    public enum FolderPathValidationResult
    {
        NoError,
        PathEmpty,
        PathInvalid,
        PathTooLong,
        PathNotAccessible,
        PathDoesNotExists,

        // The names the callers read the results under.
        Ok = NoError,
        Success = NoError,
        Valid = NoError,
        Empty = PathEmpty,
        Invalid = PathInvalid,
        TooLong = PathTooLong,
        NotAccessible = PathNotAccessible,
        Nonexistent = PathDoesNotExists
    }
}
