using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Utility
{
    /// <summary>
    /// Defines the <see cref="ValidationUtility" />
    /// </summary>
    internal class ValidationUtility
    {
        #region Internal Methods

        /// <summary>
        /// The ValidateInformationList checks for any NULL entries in the informationList object
        /// </summary>
        /// <param name="informationList">The informationList to be validated<see cref="IReadOnlyCollection{TestsuiteInformation}" /></param>
        /// <param name="idCheckRequired">Whether the id is validated<see cref="bool" /></param>
        /// <param name="parentIdCheckRequired">Whether the parent id is validated<see cref="bool" /></param>
        /// <param name="isTransactable">Whether the transaction attributes are validated<see cref="bool" /></param>
        /// <returns>An error message if NULL entries are found else returns an empty string<see cref="string" /></returns>
        internal string ValidateInformationList(IReadOnlyCollection<TestsuiteInformation> informationList, bool idCheckRequired = false, bool parentIdCheckRequired = false, bool isTransactable = false)
        {
            #region validate input parameters

            // A null list throws, but null entries only produce a message. Every method here
            // returns an empty string for valid input and leaves throwing to the caller.
            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // This check must come first, because the per-entry checks below dereference each
            // entry without a null guard.
            if (informationList.Any(x => x == null))
            {
                return "NULL entries in the collection";
            }

            #endregion

            // Checks run per entry in the order id, parent id, transaction attributes. The first
            // failing check on the first failing entry is the only message returned.
            foreach (TestsuiteInformation TestsuiteInformation in informationList)
            {
                string validationMessage = string.Empty;

                // All flags default to false, so with no flags only null entries are detected.
                if (idCheckRequired == true)
                {
                    validationMessage = ValidateId(TestsuiteInformation);
                }

                if (!string.IsNullOrEmpty(validationMessage))
                {
                    return validationMessage;
                }

                if (parentIdCheckRequired == true)
                {
                    validationMessage = ValidateParentId(TestsuiteInformation);
                }

                if (!string.IsNullOrEmpty(validationMessage))
                {
                    return validationMessage;
                }

                if (isTransactable == true)
                {
                    validationMessage = ValidateTransactionAttributes(TestsuiteInformation);
                }

                if (!string.IsNullOrEmpty(validationMessage))
                {
                    return validationMessage;
                }
            }

            // END of foreach (var TestsuiteInformation in informationList)

            // at the end all validation success by default return the emtpy string
            return string.Empty;
        }

        /// <summary>
        /// The ValidateTransactionAttributes checks for Command id and Data entries in testsuiteInformation obj
        /// </summary>
        /// <param name="testsuiteInformation">The testsuiteInformation to be validated<see cref="TestsuiteInformation" /></param>
        /// <returns>An error message if NULL entries are found else returns an empty string<see cref="string" /></returns>
        internal string ValidateTransactionAttributes(TestsuiteInformation testsuiteInformation)
        {
            // Validate command id
            string validationMessage = ValidateCommandId(testsuiteInformation);
            // The command id is checked before Data, and only the first failure is reported.
            if (!string.IsNullOrEmpty(validationMessage))
            {
                return validationMessage;
            }

            // validate data information
            return ValidateData(testsuiteInformation);
        }

        /// <summary>
        /// The ValidateId verifies for NULL entry in the id<see cref="TestsuiteInformation"/>
        /// </summary>
        /// <param name="testsuiteInformation">The testsuiteInformation to be validated<see cref="TestsuiteInformation" /></param>
        /// <returns>An error message if NULL entries are found else returns an empty string<see cref="string" /></returns>
        internal string ValidateId(TestsuiteInformation testsuiteInformation)
        {
            // Whitespace-only counts as missing, and the message says NULL for empty or blank ids
            // as well.
            if (string.IsNullOrEmpty(testsuiteInformation.Id?.Trim()))
            {
                return "Id is NULL";
            }

            return string.Empty;
        }

        /// <summary>
        /// The ValidateParentId verifies for NULL entry in the parentId<see cref="TestsuiteInformation"/>
        /// </summary>
        /// <param name="testsuiteInformation">The testsuiteInformation to be validated<see cref="TestsuiteInformation" /></param>
        /// <returns>An error message if NULL entries are found else returns an empty string<see cref="string" /></returns>
        internal string ValidateParentId(TestsuiteInformation testsuiteInformation)
        {
            // This check treats blank values the same way as ValidateId.
            if (string.IsNullOrEmpty(testsuiteInformation.ParentId?.Trim()))
            {
                return "ParentId is NULL";
            }

            return string.Empty;
        }

        /// <summary>
        /// The ValidateCommandId verifies for NULL entry in the CommandId<see cref="TestsuiteInformation"/>
        /// </summary>
        /// <param name="testsuiteInformation">The testsuiteInformation to be validated<see cref="TestsuiteInformation" /></param>
        /// <returns>An error message if NULL entries are found else returns an empty string<see cref="string" /></returns>
        internal string ValidateCommandId(TestsuiteInformation testsuiteInformation)
        {
            if (string.IsNullOrEmpty(testsuiteInformation.CommandId?.Trim()))
            {
                return "CommandId is NULL";
            }

            return string.Empty;
        }

        /// <summary>
        /// The ValidateData verifies for NULL entry in the TestsuiteInformation.Data<see cref="TestsuiteInformation"/>
        /// </summary>
        /// <param name="testsuiteInformation">The testsuiteInformation to be validated<see cref="TestsuiteInformation" /></param>
        /// <returns>An error message if NULL entries are found else returns an empty string<see cref="string" /></returns>
        internal string ValidateData(TestsuiteInformation testsuiteInformation)
        {
            if (testsuiteInformation.Data == null)
            {
                return "Data is NULL";
            }

            // Keys are rejected when null or empty, but a whitespace-only key passes.
            if (testsuiteInformation.Data.Keys.Any(string.IsNullOrEmpty))
            {
                return "Data has Empty entries in Key!";
            }

            // Values are checked only for null, so empty strings are allowed.
            if (testsuiteInformation.Data.Values.Any(x => x == null))
            {
                return "Data has NULL entries in Value!";
            }

            return string.Empty;
        }

        #endregion
    }
}
