/*
 * Checks a target file path for an export in a fixed order and returns the first CommandResult
 * that is not OK. Each failure is a CancelCommand carrying a UserException with the message. The
 * steps run drive, file name, directory creation, duplicate name, then write access. The directory
 * step creates missing folders on disk, so a call can leave new directories behind even when a
 * later check fails. Exceptions other than the ones each step catches propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommonUtilities
{
    public class PathValidator
    {
        /// <summary>
        /// Order matters: the root must exist before CreateDirectory is tried, and the directory
        /// must exist before DuplicateFileValidation lists it, because Directory.GetFiles throws
        /// DirectoryNotFoundException for a missing folder.
        /// </summary>
        public CommandResult ValidateFilePath(string path)
        {
            var driveValidationResult = DriveValidation(path);
            if (driveValidationResult.ReturnCode != CommandReturnCodes.OK)
            {
                return driveValidationResult;
            }

            var blankFileNameValidationResult = BlankFileNameValidation(path);
            if (blankFileNameValidationResult.ReturnCode != CommandReturnCodes.OK)
            {
                return blankFileNameValidationResult;
            }

            var createMissingDirectoriesResult = CreateMissingDrive(path);
            if (createMissingDirectoriesResult.ReturnCode != CommandReturnCodes.OK)
            {
                return createMissingDirectoriesResult;
            }

            var duplicateFileValidationResult = DuplicateFileValidation(path);
            if (duplicateFileValidationResult.ReturnCode != CommandReturnCodes.OK)
            {
                return duplicateFileValidationResult;
            }

            var writeAccessValidationResult = WriteAccessValidation(path);
            if (writeAccessValidationResult.ReturnCode != CommandReturnCodes.OK)
            {
                return writeAccessValidationResult;
            }

            return new CommandResult(CommandReturnCodes.OK);
        }

        public CommandResult DriveValidation(string path)
        {
            // For C:\out\rules.xml the root is C:\; a relative path such as rules.xml has no root,
            // fails Directory.Exists and is cancelled here.
            var root = Path.GetPathRoot(path);
            if (!Directory.Exists(root))
            {
                return new CommandResult(CommandReturnCodes.CancelCommand){Exception = new UserException("FeedbackStyleguide",
                    "Text_MessageCell",
                    string.Format("Cannot find directory '{0}' for path '{1}'", root, path)
                    )};
            }

            return new CommandResult(CommandReturnCodes.OK);
        }

        public CommandResult BlankFileNameValidation(string path)
        {
            // A path ending in a separator, such as C:\out\, has no file name and is cancelled.
            if (string.IsNullOrEmpty(Path.GetFileName(path)))
            {
                var drive = Path.GetPathRoot(path);
                return new CommandResult(CommandReturnCodes.CancelCommand){Exception = new UserException("FeedbackStyleguide",
                    "Text_MessageCell",
                    string.Format("Cannot save because file name was not provided", drive, path)
                    )};
            }

            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Creates every missing folder of the path's directory; CreateDirectory does nothing when
        /// the folder already exists, and a root path, whose directory name is null, skips
        /// creation.
        /// </summary>
        public CommandResult CreateMissingDrive(string path)
        {
            try
            {
                var create = Path.GetDirectoryName(path);
                if (create != null)
                {
                    Directory.CreateDirectory(create);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // The message names only the last segment of the directory, for example out for
                // C:\data\out\rules.xml.
                var drive = Path.GetDirectoryName(path);
                if (drive != null)
                {
                    return new CommandResult(CommandReturnCodes.CancelCommand){Exception = new UserException("FeedbackStyleguide",
                        "Text_MessageCell",
                        string.Format("Cannot create directory '{0}' for path", new DirectoryInfo(drive).Name)
                        )};
                }
            }
            catch (PathTooLongException)
            {
                return new CommandResult(CommandReturnCodes.CancelCommand) {Exception = new UserException("FeedbackStyleguide",
                    "Text_MessageCell",
                    string.Format("The specified path, file name, or both are too long. The fully qualified file name must be less than 260 characters, and the directory name must be less than 248 characters")
                    )};
            }

            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Compares the file name case-insensitively against both the files and the subfolders of
        /// the target directory, so C:\out\Rules.xml is rejected when C:\out holds rules.XML or a
        /// folder named Rules.xml.
        /// </summary>
        public CommandResult DuplicateFileValidation(string path)
        {
            var directory = Path.GetDirectoryName(path);
            var pathFileName = Path.GetFileName(path);
            if (directory != null)
            {
                var allFilesFolders = Directory.GetFiles(directory).ToList();
                var directories = Directory.GetDirectories(directory).ToList();
                allFilesFolders.AddRange(directories);
                bool fileExistence = allFilesFolders.Any(s => s != null && Path.GetFileName(s).Equals(pathFileName, StringComparison.InvariantCultureIgnoreCase));
                if (fileExistence)
                {
                    return new CommandResult(CommandReturnCodes.CancelCommand){Exception = new UserException("FeedbackStyleguide",
                        "Text_MessageCell",
                        string.Format("The export cannot be made because the file '{0}' already exists", pathFileName)
                        )};
                }
            }
            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Passing here means only that Directory.GetAccessControl did not throw
        /// UnauthorizedAccessException; the returned security descriptor is not inspected, and a
        /// null or empty directory name skips the check.
        /// </summary>
        public CommandResult WriteAccessValidation(string path)
        {
            try
            {
                var directory = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.GetAccessControl(directory);
                }
            }
            catch (UnauthorizedAccessException)
            {
                var fileName = Path.GetFileName(path);
                return new CommandResult(CommandReturnCodes.CancelCommand){Exception = new UserException("FeedbackStyleguide",
                    "Text_MessageCell",
                    string.Format("Cannot create file '{0}'", fileName)
                    )};
            }
            return new CommandResult(CommandReturnCodes.OK);
        }
    }
}
