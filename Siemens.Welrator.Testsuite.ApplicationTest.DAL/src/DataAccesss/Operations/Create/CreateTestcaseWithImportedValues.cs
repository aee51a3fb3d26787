/*
 * Creates test cases from data the caller supplies in full. After validation the entries go to
 * storage as they are, with no defaults and no name generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Create
{
    internal class CreateTestcaseWithImportedValues : CreateTestcase
    {
        public CreateTestcaseWithImportedValues(IPlatformWrapper parentObject, string cacheName)
        : base(parentObject, cacheName)
        {
        }

        protected override List<TestsuiteInformation> ProcessTestsuiteInformation(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            ValidateInputParameters(informationList);
            // Copies the entries into a new list; the entries themselves pass through unchanged.
            return informationList.ToList();
        }

        /// <summary>
        /// Makes the same check as the default-values operation; a non-empty message becomes an
        /// ArgumentException.
        /// </summary>
        private void ValidateInputParameters(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            var validationErrorMessage = ValidationUtility.ValidateInformationList(informationList, false, false, true);

            if (!string.IsNullOrEmpty(validationErrorMessage))
            {
                throw new ArgumentException(validationErrorMessage);
            }
        }
    }
}
