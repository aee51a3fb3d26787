namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Constants
{
    /// <summary>
    /// Error messages
    /// </summary>
    internal static class ErrorMessage
    {
        /// <summary>
        /// SetScope error message when scope is empty.
        /// </summary>
        internal const string SetScope_EmptyScope = "Rule set scope cannot be empty";

        /// <summary>
        /// SetScope error message when scope is invalid.
        /// </summary>
        internal const string SetScope_InvalidScope = "Mentioned objects are not supported by Style guide";

        /// <summary>
        /// Copying scope error message when target ruleset is null
        /// </summary>
        internal const string CopyScope_TargetIsNull = "Target rule set cannot be NULL";

        /// <summary>
        /// Execution error when license is not available.
        /// </summary>
        internal const string LicenseNotAvailable = "Rule set(s) execution precondition not met - TIA Portal Test Suite Advanced license not found";

        /// <summary>
        /// Execution error when rules are not properly configured.
        /// </summary>
        internal const string InvalidRulesConfiguration = "Rule set(s) execution precondition not met - {0} are with invalid rule configuration";

        /// <summary>
        /// Execution error when one or more selected PLCs are in online mode.
        /// </summary>
        internal const string ScopeOnlineError = "Rule set(s) execution precondition not met - one or more selected PLCs are in online mode";

        /// <summary>
        /// Execution error when target is null.
        /// </summary>
        internal const string RulesetExecution_TargetIsNull = "Object(s) reference not set to an instance of an object";

        /// <summary>
        /// SaveTo Invalid file location or drive type.
        /// </summary>
        internal const string SaveTo_InvalidDrive = "Cannot find directory '{0}' for path '{1}'";

        /// <summary>
        /// SaveTo User have no permission to create a folder in destination path
        /// </summary>
        internal const string SaveTo_UnauthorizedFolderCreation = "Cannot create directory '{0}' for path";

        /// <summary>
        /// SaveTo filepath has invalid character like white space in it
        /// </summary>
        internal const string SaveTo_PathHasExtraWhiteSpace = "The argument 'path' contains additional white-space characters which is not allowed";

        /// <summary>
        /// SaveTo filepath has no file to export.
        /// </summary>
        internal const string SaveTo_BlankFileName = "Cannot save because file name was not provided";

        /// <summary>
        /// SaveTo Save to conflict in case of Dupliate File Name
        /// </summary>
        internal const string SaveTo_DuplicateFile = "The export cannot be made because the file '{0}' already exists";

        /// <summary>
        /// SaveTo User have no permission to create a file.
        /// </summary>
        internal const string SaveToUnAuthorizationFileCreation = "Cannot create file '{0}'";

        /// <summary>
        /// SaveTo filter path length validation. (we need to have a minimum our check maximum
        /// to avoid exceeded path length exceptions from framework .)
        /// </summary>
        internal const string SaveTo_PathTooLong = "The specified path, file name, or both are too long. The fully qualified file name must be less than 260 characters, and the directory name must be less than 248 characters";

        /// <summary>
        /// LoadFrom Unauthorized Acess Exception. User does not have permission to
        /// create directory and files in the spcified path.
        /// </summary>
        internal const string LoadFrom_UnauthorizedAcessMessage = "Cannot read file '{0}'";

        /// <summary>
        /// LoadFrom Filename validation no file to import contents from.
        /// </summary>
        internal const string LoadFrom_FileNameMissingMessage = "Cannot import because file name was not provided";

        /// <summary>
        /// LoadFrom invalid file path for backward compatibility
        /// </summary>
        internal const string LoadFrom_FilePathNotExist = "The specified file '{0}' does not exist";

        /// <summary>
        /// CreateFromError from library when Mastercopy is non compatible for copy reference.
        /// </summary>
        internal const string CreateFrom_NonCompatibleError = "Copying from the library failed. The copy cannot be created in the target location.";

        /// <summary>
        /// CreateFrom MasterCopy is null
        /// </summary>
        internal const string CreateFrom_NullParam = "Master copy cannot be null";
    }
}
