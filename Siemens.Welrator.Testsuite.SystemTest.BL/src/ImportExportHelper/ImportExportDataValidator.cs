namespace Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Resources.Enums;
    using Siemens.Welrator.Testsuite.Common.Validators;
    using Siemens.Welrator.Testsuite.SystemTest.BL.Validators;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

    /// <summary>
    /// Responsible for the validation of import data, which is common to all import data except those of STL file formats.
    /// </summary>
    internal class ImportExportDataValidator
    {
        /// <summary>
        /// Validates against known defined rules.
        /// </summary>
        /// <param name="testsuiteInformation">Testsuite information used by import export module.</param>
        /// <returns>Returns List of validation failures.</returns>
        public IList<DataValidationErrorCodes> ValidateImportedData(TestsuiteInformation testsuiteInformation)
        {
            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException(nameof(testsuiteInformation));
            }

            var importExportUtility = new ImportExportUtility();
            DataValidationErrorCodes validationFailures;
            IList<DataValidationErrorCodes> dataValidationResults = new List<DataValidationErrorCodes>();
            // A stored ErrorMessage skips all other checks and becomes the only result. It must be
            // a DataValidationErrorCodes member name, otherwise Enum.Parse throws
            // ArgumentException.
            if (testsuiteInformation.Data.ContainsKey("ErrorMessage"))
            {
                var errorMessage = testsuiteInformation.Data.First(s => s.Key.Equals("ErrorMessage")).Value.ToString();
                var erroCode = (DataValidationErrorCodes)Enum.Parse(typeof(DataValidationErrorCodes), errorMessage);
                return new List<DataValidationErrorCodes> { erroCode };
            }

            // A missing Name is checked as an empty string.
            var testcaseName = importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Name").Trim();
            var testsuiteNameValidator = new TestcaseNameValidator();
            if (!testsuiteNameValidator.ValidateTestcaseName(testcaseName, out _))
            {
                dataValidationResults.Add(DataValidationErrorCodes.InvalidTestsuiteName);
            }

            // Every check runs regardless of earlier failures, so the result can hold several
            // codes. An empty list means the data passed.
            if (!this.IsAuthorNameValid(testsuiteInformation, out validationFailures))
            {
                dataValidationResults.Add(validationFailures);
            }

            if (!this.IsVersionValid(testsuiteInformation, out validationFailures))
            {
                dataValidationResults.Add(validationFailures);
            }

            if (!this.IsOpcuaServerAddressValid(testsuiteInformation, out validationFailures))
            {
                dataValidationResults.Add(validationFailures);
            }

            if (!this.IsFolderPathValid(testsuiteInformation, out validationFailures))
            {
                dataValidationResults.Add(validationFailures);
            }

            if (!this.IsServerInterfaceValid(testsuiteInformation, out validationFailures))
            {
                dataValidationResults.Add(validationFailures);
            }

            return dataValidationResults;
        }

        /// <summary>
        /// Validates whether the author name is valid or not
        /// </summary>
        /// <param name="testsuiteInformation">testsuite information</param>
        /// <param name="errorCode">error code to be returned back</param>
        /// <returns>returns true if author name is valid</returns>
        private bool IsAuthorNameValid(TestsuiteInformation testsuiteInformation, out DataValidationErrorCodes errorCode)
        {
            var importExportUtility = new ImportExportUtility();
            errorCode = DataValidationErrorCodes.Success;
            var testsuiteAuthor = importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Author");
            if (!new AuthorValidator().IsValid(testsuiteAuthor))
            {
                errorCode = DataValidationErrorCodes.InvalidAuthorName;
                return false;
            }

            // The trimmed author is written back only when valid, so this check also alters the
            // input object.
            testsuiteInformation.Data["Author"] = testsuiteAuthor.Trim();
            return true;
        }

        /// <summary>
        /// Validates whether the version is correct or not
        /// If the version is coming null, sets version to be 0.1
        /// </summary>
        /// <param name="testsuiteInformation">Testsuite information</param>
        /// <param name="errorCode">error code to be returned back</param>
        /// <returns>returns true, if version is valid.</returns>
        private bool IsVersionValid(TestsuiteInformation testsuiteInformation, out DataValidationErrorCodes errorCode)
        {
            // A missing Version, or one stored as something other than a string, counts as absent
            // and receives the default.
            var testsuiteVersion = (testsuiteInformation.Data.ContainsKey("Version") ?
                                    testsuiteInformation.Data["Version"] : null) as string;
            errorCode = DataValidationErrorCodes.Success;
            if (testsuiteVersion == null)
            {
                // The default is stored as a double, not a string, so readers must go through
                // ToString, as GetTestSuiteInformationAttributeValue does.
                testsuiteInformation.Data["Version"] = 0.1;
                return true;
            }

            if (!new VersionValidator().IsValid(testsuiteVersion))
            {
                errorCode = DataValidationErrorCodes.InvalidVersion;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the Opcua Server Address.
        /// </summary>
        /// <param name="testsuiteInformation">Testsuite information</param>
        /// <param name="errorCode">error code to be returned back</param>
        /// <returns>returns true, if opcua server addrss is valid</returns>
        private bool IsOpcuaServerAddressValid(TestsuiteInformation testsuiteInformation, out DataValidationErrorCodes errorCode)
        {
            errorCode = DataValidationErrorCodes.Success;

            // The address is mandatory. A missing or non-string value gives InvalidServerAddress,
            // while a present value rejected by the validator gives ErrorInServerAddress. An empty
            // string is not null and reaches the validator.
            var opcuaAddress = (testsuiteInformation.Data.ContainsKey("OpcuaAddress") ?
                                    testsuiteInformation.Data["OpcuaAddress"] : null) as string;
            if (opcuaAddress == null)
            {
                errorCode = DataValidationErrorCodes.InvalidServerAddress;
                return false;
            }

            if (!new OpcuaServerAddressValidator().Validate(opcuaAddress))
            {
                errorCode = DataValidationErrorCodes.ErrorInServerAddress;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the folder path.
        /// </summary>
        /// <param name="testsuiteInformation">Testsuite information</param>
        /// <param name="errorCode">error code to be returned back</param>
        /// <returns>returns true, if folder path is valid</returns>
        private bool IsFolderPathValid(TestsuiteInformation testsuiteInformation, out DataValidationErrorCodes errorCode)
        {
            errorCode = DataValidationErrorCodes.Success;

            // A non-string value is treated like a missing one and accepted.
            var folderPath = (testsuiteInformation.Data.ContainsKey("TargetFolderPath") ?
                                    testsuiteInformation.Data["TargetFolderPath"] : null) as string;

            // If the folderpath is not stored for the testsuite, Ignore the exception
            // as it is OPTIONAL
            if (folderPath == null)
            {
                return true;
            }

            if (new FolderPathValidator().Validate(folderPath) != FolderPathValidationResult.Success)
            {
                errorCode = DataValidationErrorCodes.ErrorInFolderPath;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the server interface.
        /// </summary>
        /// <param name="testsuiteInformation">Testsuite information</param>
        /// <param name="errorCode">error code to be returned back</param>
        /// <returns>returns true, if server interface type is valid.</returns>
        private bool IsServerInterfaceValid(TestsuiteInformation testsuiteInformation, out DataValidationErrorCodes errorCode)
        {
            errorCode = DataValidationErrorCodes.Success;
            var serverInterfaceType = (testsuiteInformation.Data.ContainsKey("ServerInterfaceType") ?
                                    testsuiteInformation.Data["ServerInterfaceType"] : null) as string;

            // If the serverInterfaceType is not stored for the testsuite, return true
            // as it is OPTIONAL.
            if (serverInterfaceType == null)
            {
                return true;
            }

            // Numeric text is rejected because Enum.TryParse would accept any number. The name
            // match is case-sensitive and the value is not trimmed, so " X" fails here although
            // GetScopeDetails trims before parsing.
            bool parseResult = int.TryParse(serverInterfaceType, out _);

            if (!Enum.TryParse(serverInterfaceType, out ServerInterface serverInterfaceResult) || parseResult)
            {
                errorCode = DataValidationErrorCodes.ErrorInserverInterfaceType;
                return false;
            }

            return true;
        }
    }
}
