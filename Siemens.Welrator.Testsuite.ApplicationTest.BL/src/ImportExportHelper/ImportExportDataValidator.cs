/*
 * Checks one imported test case and returns the error codes to show for it, or an empty list when
 * it passes. An ErrorMessage stored by the reader short-circuits the rest and becomes the only
 * result. Otherwise the name, author and version are checked in turn, and every failure is
 * collected. The author and version checks also write back into the entry's Data: a valid author
 * is stored trimmed and a missing version is set to 0.1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.Validators;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Validators;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// Specifies class to validate imported and exported data
    /// </summary>
    class ImportExportDataValidator
    {
        /// <summary>
        /// Validates the test case importing data.
        /// </summary>
        /// <param name="testsuiteInformation"></param>
        public IList<DataValidationErrorCodes> ValidateImportedData(TestsuiteInformation testsuiteInformation)
        {
            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException("testsuiteInformation");
            }

            var importExport = new ImportExportUtility();
            DataValidationErrorCodes info;
            IList<DataValidationErrorCodes> treeViewErrors = new List<DataValidationErrorCodes>();
            string name;
            string resultMessage;


            // The reader stores these codes as enum values, so ToString gives the member name that
            // Enum.Parse turns back into the code. One structural error therefore hides any name,
            // author or version faults.
            if (testsuiteInformation.Data.ContainsKey("ErrorMessage"))
            {
                var storedErrorText = testsuiteInformation.Data.First(s => s.Key.Equals("ErrorMessage")).Value.ToString();
                DataValidationErrorCodes storedError = (DataValidationErrorCodes)Enum.Parse(typeof(DataValidationErrorCodes), storedErrorText);
                return new List<DataValidationErrorCodes> { storedError };
            }

            //name
            name = importExport.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Name").Trim();

            var testcaseNameValidator = new TestcaseNameValidator();
            // The validator's message text is discarded; only the code is recorded.
            if (!testcaseNameValidator.ValidateTestcaseName(name, out resultMessage))
            {
                treeViewErrors.Add(DataValidationErrorCodes.InValidTestcaseName);
            }

            // The same info variable is reused, and each helper resets it to None before checking.
            if (!IsAuthorNameValid(testsuiteInformation, out info))
            {
                treeViewErrors.Add(info);
            }

            if (!IsVersionValid(testsuiteInformation, out info))
            {
                treeViewErrors.Add(info);
            }

            return treeViewErrors;

        }

        private bool IsAuthorNameValid(TestsuiteInformation testsuiteInformation, out DataValidationErrorCodes errorCode)
        {
            var importExport = new ImportExportUtility();
            errorCode = DataValidationErrorCodes.None;
            string author = importExport.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Author");
            var validAuthorName = new AuthorValidator().IsValid(author);

            if (!validAuthorName)
            {
                errorCode = DataValidationErrorCodes.InvalidAuthorName;
                return false;
            }

            // Trimming happens only after the check passes, so the validator sees the raw text.
            testsuiteInformation.Data["Author"] = author.Trim();
            return true;
        }

        private bool IsVersionValid(TestsuiteInformation testsuiteInformation, out DataValidationErrorCodes errorCode)
        {
            // The as cast gives null both when Version is absent and when it holds a non-string.
            // For example, the double 0.1 stored by an earlier call also takes the default path,
            // so validating the same entry again still passes.
            string version = testsuiteInformation.Data.ContainsKey("Version") ? testsuiteInformation.Data["Version"] as string : null;
            errorCode = DataValidationErrorCodes.None;
            // If the version is nothing in [PROPERTY,END_PROPERTY], assign the default version to testcase and continue the import testcase.
            if (version == null)
            {
                // This stores a double, not a string.
                testsuiteInformation.Data["Version"] = 0.1;
                return true;
            }

            var validVersion = new VersionValidator().IsValid(version);
            if (validVersion)
            {
                return true;
            }

            errorCode = DataValidationErrorCodes.InValidVersion;
            return false;
        }
    }
}
