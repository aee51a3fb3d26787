using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL
{
    /// <summary>
    /// Validation helpers report problems as a message string instead of throwing. An empty string
    /// means the input passed.
    /// </summary>
    internal static class ValidationUtility
    {
        /// <summary>
        /// This method provides validation of the information added in the list.
        /// </summary>
        /// <param name="informationList">List of the added information</param>
        /// <param name="idCheckRequired">false if we do not want to validate if the id is empty or null</param>
        /// <param name="parentIdCheckRequired">false if we do not want to validate if the parent id is empty or null</param>
        /// <returns>returns the error string if there are any issues in the list for validation</returns>
        internal static string ValidateInformationList(IReadOnlyCollection<TestsuiteInformation> informationList, bool idCheckRequired = false, bool parentIdCheckRequired = false)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // Null entries are rejected up front, so Validate never receives a null record.
            if (informationList.Any(x => x == null))
            {
                return $"NULL entries in the collection";
            }

            // Validation stops at the first failing record and returns only its message. An empty
            // list passes.
            foreach (var information in informationList)
            {
                var result = Validate(information, idCheckRequired, parentIdCheckRequired);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// This method provides the validation of information added to the TestsuiteInformation object
        /// </summary>
        /// <param name="testsuiteInformation">Information stored in the device</param>
        /// <param name="idValidationRequired">false if we do not want to validate if the id is empty or null</param>
        /// <param name="parentIdValidationRequired">false if we do not want to validate if the parent id is empty or null</param>
        /// <returns>returns the error string if there are any issues in the list for validation</returns>
        internal static string Validate(TestsuiteInformation testsuiteInformation, bool idValidationRequired = false, bool parentIdValidationRequired = false)
        {
            // Checks run in a fixed order, so a record with several problems reports only the
            // first one. Whitespace-only Id, ParentId or CommandId count as missing, and CommandId
            // is required whatever the flags say.
            if (idValidationRequired)
            {
                if (string.IsNullOrEmpty(testsuiteInformation.Id?.Trim()))
                {
                    return "Id is NULL";
                }
            }

            if (parentIdValidationRequired)
            {
                if (string.IsNullOrEmpty(testsuiteInformation.ParentId?.Trim()))
                {
                    return "ParentId is NULL";
                }
            }

            if (string.IsNullOrEmpty(testsuiteInformation.CommandId?.Trim()))
            {
                return "CommandId is NULL";
            }

            if (testsuiteInformation.Data == null)
            {
                return "Data is NULL";
            }

            // Keys are checked only for null or empty, so a whitespace key passes. An empty Data
            // collection also passes.
            if (testsuiteInformation.Data.Keys.Any(string.IsNullOrEmpty))
            {
                return $"Data has Empty entries in Key!";
            }

            if (testsuiteInformation.Data.Values.Any(x => x == null))
            {
                return $"Data has NULL entries in Value!";
            }

            return string.Empty;
        }
    }
}
