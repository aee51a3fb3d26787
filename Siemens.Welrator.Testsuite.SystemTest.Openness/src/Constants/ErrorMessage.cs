/*
 * Holds the text of user-facing error messages for import (LoadFromFile, LoadFrom), export
 * (SaveTo) and test case execution, grouped by region. Messages that contain {0} or {1} are
 * composite format strings for string.Format, with the file name, path or line number supplied in
 * placeholder order. The class is public, but every member is internal.
 */
using System;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.Constants
{
  public static class ErrorMessage
  {
    /// <summary>
    /// {0} is the file that could not be read.
    /// </summary>
    internal const string UnauthorizedAccessMessage = "Cannot read file '{0}'.";

    internal const string FileNameMissingMessage = "Cannot import because file name was not provided.";

    /// <summary>
    /// {0} is the file path that was not found.
    /// </summary>
    internal const string FilePathNotExist = "The specified file '{0}' does not exist.";

    internal const string FilePathTooLong = "The specified path, file name, or both are too long.";
    #region Error messages - LoadFromFile

    internal const string LoadFromFile_InvalidAuthorMessage = "Import of test case with invalid 'Author' is not possible.";

    internal const string LoadFromFile_InvalidVersionMessage = "Import of test case with invalid 'Version' is not possible.";

    internal const string LoadFromFile_InvalidServerInterface = "Import of test case with invalid 'Interface_selected' is not possible.";

    internal const string LoadFromFile_InvalidOpcuaServerAddress = "Import of test case with invalid 'OPC UA server address' is not possible.";

    internal const string LoadFromFile_MissingOpcuaServerAddress = "Import of test case with missing 'OPC UA server address' is not possible.";
    #endregion
    #region Error messages - LoadFrom

    /// <summary>
    /// {0} is the file and {1} the line. For example, string.Format with "a.xml" and 12 gives
    /// "Import of 'a.xml' failed. An error occurred at line:12 during test case generation."
    /// </summary>
    internal const string LoadFrom_TestcaseGenerationFailure = "Import of '{0}' failed. An error occurred at line:{1} during test case generation.";

    /// <summary>
    /// For a name repeated inside the imported file, unlike the next message, which covers a clash
    /// with names already stored.
    /// </summary>
    internal const string LoadFrom_TestcaseNameNotUniqueInFileMessage = "The test case file contains a object with the same name multiple times.";

    internal const string LoadFrom_TestcaseNameNotUniqueInStorageMessage = "The composition already contains an object with the same name.";

    #endregion
    #region Error messages - SaveTo

    internal const string SaveTo_UnauthorizedAccess = "Cannot create file '{0}'";

    /// <summary>
    /// The 260 and 248 character limits appear only in the text; nothing here enforces them.
    /// </summary>
    internal const string SaveTo_PathTooLong =
      "The specified path, file name, or both are too long. The fully qualified file name must be less than 260 characters, and the directory name must be less than 248 characters.";

    internal const string SaveTo_MissingFileName = "Cannot save because file name was not provided";

    /// <summary>
    /// {0} is the existing file that blocks the export.
    /// </summary>
    internal const string SaveTo_FileAlreadyExist = "The export cannot be made because the file '{0}' already exists.";

    internal const string SaveTo_UnauthorizedAccessFolder = "Cannot create directory '{0}' for path";

    /// <summary>
    /// Two placeholders: {0} is the directory and {1} the full path.
    /// </summary>
    internal const string SaveTo_DirectoryNotFound = "Cannot find directory '{0}' for path '{1}'";
    #endregion
    #region Error messages - ExecuteTestcase
    /// <summary>
    /// These execution messages have no placeholders and can be used as they stand.
    /// </summary>
    internal const string TestcaseExecution_TargetIsNull = "Object(s) reference not set to an instance of an object.";

    internal const string TestcaseExecution_NoTestcasesAvailable = "No test case(s) in the selected project to start the execution.";

    internal const string TestcaseExecution_InvalidOpcuaAddress = "Test case(s) execution precondition not met – Please mention valid target OPC UA server address to continue the execution.";

    internal const string TestcaseExecution_DeviceNotInRunState = "Test case(s) execution precondition not met – Target OPC UA server is not in RUN state.";

    internal const string TestcaseExecution_ConnectionError = "Test case(s) execution precondition not met – Failed to connect the target OPC UA server.";
    #endregion
  }
}
