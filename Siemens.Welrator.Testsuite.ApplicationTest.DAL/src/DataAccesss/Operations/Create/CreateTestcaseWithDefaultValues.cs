/*
 * Creates test cases from scratch. Each incoming entry keeps its ids, command id and undo
 * description. Its data is copied and extended with default attributes under a newly generated
 * name that neither a cached test case nor an earlier entry in the same batch already uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Pnv = Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Pnv;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Create
{
    internal class CreateTestcaseWithDefaultValues : CreateTestcase
    {
        public CreateTestcaseWithDefaultValues(IPlatformWrapper parentObject, string cacheName)
        : base(parentObject, cacheName)
        {
        }

        protected override List<TestsuiteInformation> ProcessTestsuiteInformation(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            // Invalid input throws here, before any names are generated.
            ValidateInputParameters(informationList);
            var processedInformationList = new List<TestsuiteInformation>();

            // Collect the names already in use so that each generated name is unique
            var testcaseNames = Cache.Values.Select(x => x.Name).ToList();

            foreach (var information in informationList)
            {
                // The base name and separator are fixed; only the list of taken names changes from
                // one iteration to the next.
                var uniqueTestcaseName = NameProvider.GiveUniqueName(Pnv.Default_TestcaseName, "_", testcaseNames);
                // Copies the entry's data so that the caller's dictionary is not modified.
                var processedData = information.Data.ToDictionary(x => x.Key, y => y.Value);
                // Merges the defaults, including the generated Name, into the copy.
                processedData.AddRange(GenerateDefaultParams(uniqueTestcaseName));
                // Recording the name here stops the next iteration from generating it again, so
                // two entries in one request get different names.
                testcaseNames.Add(uniqueTestcaseName);

                // Add the Name parameter along with the default values
                processedInformationList.Add(new TestsuiteInformation
                {
                    Data = processedData,
                    CommandId = information.CommandId,
                    Id = information.Id,
                    ParentId = information.ParentId,
                    UndoDescription = information.UndoDescription
                });
            }

            return processedInformationList;
        }

        /// <summary>
        /// The three flags go unchanged to the shared validator; any non-empty message becomes an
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
