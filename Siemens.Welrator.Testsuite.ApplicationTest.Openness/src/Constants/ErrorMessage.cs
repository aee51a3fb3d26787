namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.Constants
{
    /// <summary>
    /// It holds the error messages.
    /// </summary>
    class ErrorMessage
    {
        /// <summary>
        /// Holds error message for testcase save when user is not having permission to access file pathas specified.
        /// </summary>
        internal const string SaveTo_UnauthorizedAccess = "Cannot create file '{0}'";

        /// <summary>
        /// Holds error message for testcase save when save path is too long.
        /// </summary>
        internal const string SaveTo_PathTooLong = "The specified path, file name, or both are too long. The fully qualified file name must be less than 260 characters, and the directory name must be less than 248 characters.";

        /// <summary>
        /// Holds error message for testcase save when file name is not provided.
        /// </summary>
        internal const string SaveTo_MissingFileName = "Cannot save because file name was not provided";

        /// <summary>
        /// Holds error message for testcase save when file name already exist in path.
        /// </summary>
        internal const string SaveTo_FileAlreadyExist = "The export cannot be made because the file '{0}' already exists.";

        /// <summary>
        /// Holds error message for testcase save when user is not having permission to access folder path as specified.
        /// </summary>
        internal const string SaveTo_UnauthorizedAccessFolder = "Cannot create directory '{0}' for path";

        /// <summary>
        /// Holds error message for testcase save when there is no directory found for give path.
        /// </summary>
        internal const string SaveTo_DirectoryNotFound = "Cannot find directory '{0}' for path '{1}'";

        /// <summary>
        /// Holds error message for opennessTestcase import failure
        /// </summary>
        internal const string LoadFrom_TestcaseGenerationFailure = "Import of '{0}' failed. An error occurred at line:{1} during test case generation.";

        /// <summary>
        /// Holds error message for testcase load when there is a testcase name conflict while importing from file
        /// </summary>
        internal const string LoadFrom_TestcaseNameNotUniqueInFileMessage = "The test case file contains a object with the same name multiple times.";

        /// <summary>
        /// Holds error message for testcase load when there is a testcase name conflict while importing from composition
        /// </summary>
        internal const string LoadFrom_TestcaseNameNotUniqueInStorageMessage = "The composition already contains an object with the same name.";

        /// <summary>
        /// Holds error message for testcase load when the mentioned scope is not valid.
        /// </summary>
        internal const string LoadFrom_InvalidScopeMessage = "The TIA project does not contains the 'Scope' mentioned";

        /// <summary>
        /// Holds error message for testcase load when the testcase author is not valid
        /// </summary>
        internal const string LoadFrom_InvalidAuthorMessage = "Import of test case with invalid 'Author' is not possible";

        /// <summary>
        /// Holds error message for testcase load when the testcase version is not valid
        /// </summary>
        internal const string LoadFrom_InvalidVersionMessage = "Import of test case with invalid 'Version' is not possible";

        /// <summary>
        /// Holds error message for testcase load when user is not having permission to access file path as specified.
        /// </summary>
        internal const string LoadFrom_UnauthorizedAcessMessage = "Cannot read file '{0}'";

        /// <summary>
        /// Holds error message for testcase load when file name is not provided.
        /// </summary>
        internal const string LoadFrom_FileNameMissingMessage = "Cannot import because file name was not provided";

        /// <summary>
        /// Holds error message for testcase load when file path doesn't exist .
        /// </summary>
        internal const string LoadFrom_FilePathNotExist = "The specified file '{0}' does not exist";

        /// <summary>
        /// Holds error message for testcase is not created from the master copy.
        /// </summary>
        internal const string CreateFrom_NonCompatibleError = "Copying from the library failed. The copy cannot be created in the target location.";

        /// <summary>
        /// Holds error message when the master copy is null.
        /// </summary>
        internal const string CreateFrom_NullParam = "Master copy cannot be null";

        /// <summary>
        /// Holds error message for testcase SetScope when scope is empty.
        /// </summary>
        internal const string SetScope_EmptyScope = "Test case scope cannot be null.";

        /// <summary>
        /// Holds error message for testcase SetScope when PLC is not supported.
        /// </summary>
        internal const string SetScope_InvalidScope = "Mentioned PLC is not supported";

        /// <summary>
        /// Holds error message when support simulation is not enabled.
        /// </summary>
        internal const string SimulationNotEnabled = "Test case(s) execution precondition not met -  Project property 'Support Simulation' is not enabled";
        
        /// <summary>
        /// Holds the error message about the acutual missing plcsim advance installation.
        /// </summary>
        internal const string PlcSimNotInstalled = "Test case(s) execution precondition not met - Required S7-PLCSIM Advanced is not installed";
        
        /// <summary>
        /// Holds error message when the execution target is null in testcase execution.
        /// </summary>
        internal const string TestcaseExecution_TargetIsNull = "Object(s) reference not set to an instance of an object";

        /// <summary>
        /// Holds error message when PlcSim Advance does not have right version.
        /// </summary>
        internal const string FirmwareNotCompatible = "Please install S7-PLCSIM Advanced V5.0 to start the test case execution";

        /// <summary>
        /// Prevents a default instance of the <see cref="ErrorMessage"/> class from being created.
        /// </summary>
        private ErrorMessage()
        {
        }
    }
}
