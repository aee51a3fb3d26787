/*
 * Checks a collection of TestsuiteInformation entries and reports the first problem found as a
 * message, or an empty string when every entry passes. A null collection throws instead of
 * returning a message. Each entry runs, in order, the Id check, the ParentId check and the
 * transaction check (CommandId, then Data), each switched on by its own flag. Checking stops at
 * the first failing entry and the first failing check within it.
 */
using Siemens.Welrator.Testsuite.Common.Entity;
using System;
using System.Collections.Generic;
using System.Linq;



namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL
{
    internal static class ValidationUtility
    {
        /// <summary>
        /// With all three flags left at false, only the null-entry check runs, so any list without
        /// null items returns an empty string.
        /// </summary>
        internal static String ValidateInformationList(IReadOnlyCollection<TestsuiteInformation> informationList, bool idCheckRequired = false, bool parentIdCheckRequired = false, bool isTransactable = false)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // Null entries are rejected before the loop because every check in the loop reads
            // members of the entry.
            if (informationList.Any(x => x == null))
            {
                return "NULL entries in the collection";
            }

            foreach (TestsuiteInformation information in informationList)
            {
                // A skipped check leaves this empty, so the guard after it passes and the next
                // enabled check runs.
                String validationResult = String.Empty;

                if (idCheckRequired)
                {
                    validationResult = ValidateId(information);
                }

                if (!String.IsNullOrEmpty(validationResult))
                {
                    return validationResult;
                }

                if (parentIdCheckRequired)
                {
                    validationResult = ValidateParentId(information);
                }

                if (!String.IsNullOrEmpty(validationResult))
                {
                    return validationResult;
                }

                if (isTransactable)
                {
                    validationResult = ValidateTransactionAttributes(information);
                }

                if (!String.IsNullOrEmpty(validationResult))
                {
                    return validationResult;
                }
            }

            return String.Empty;
        }

        private static String ValidateTransactionAttributes(TestsuiteInformation testsuiteInformation)
        {
            // Data is only inspected once CommandId passes, so an entry missing both reports only
            // "CommandId is NULL".
            String validationResult = ValidateCommandId(testsuiteInformation);

            if (!String.IsNullOrEmpty(validationResult))
            {
                return validationResult;
            }

            return ValidateData(testsuiteInformation);
        }

        private static String ValidateId(TestsuiteInformation testsuiteInformation)
        {
            // The trim makes a whitespace-only Id count as missing; for example "  " becomes ""
            // and yields "Id is NULL". A null Id passes null to IsNullOrEmpty through ?. instead
            // of throwing.
            if (String.IsNullOrEmpty(testsuiteInformation.Id?.Trim()))
            {
                return "Id is NULL";
            }

            return String.Empty;
        }

        private static String ValidateParentId(TestsuiteInformation testsuiteInformation)
        {
            if (String.IsNullOrEmpty(testsuiteInformation.ParentId?.Trim()))
            {
                return "ParentId is NULL";
            }

            return String.Empty;
        }

        private static String ValidateCommandId(TestsuiteInformation testsuiteInformation)
        {
            if (String.IsNullOrEmpty(testsuiteInformation.CommandId?.Trim()))
            {
                return "CommandId is NULL";
            }

            return String.Empty;
        }

        private static String ValidateData(TestsuiteInformation testsuiteInformation)
        {
            if (testsuiteInformation.Data == null)
            {
                return "Data is NULL";
            }

            // Keys are not trimmed here, so an empty key fails but a key of " " passes.
            if (testsuiteInformation.Data.Keys.Any(String.IsNullOrEmpty))
            {
                return "Data has Empty entries in Key!";
            }

            if (testsuiteInformation.Data.Values.Any(x => x == null))
            {
                return "Data has NULL entries in Value!";
            }

            return String.Empty;
        }
    }
}
