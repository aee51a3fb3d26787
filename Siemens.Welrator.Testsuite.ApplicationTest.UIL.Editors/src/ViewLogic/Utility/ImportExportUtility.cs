/*
 * Helpers for the test case import and export dialog. They turn selected test cases into workflow
 * entries, build a payload that starts at the last stored location, and store a changed location
 * in the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Utility
{
    internal class ImportExportUtility
    {
        internal List<TestsuiteInformation> ConvertBrowsableToTestsuiteInformation(List<IBrowsable> selectedTestCases, IImportExportPayload payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }

            if (selectedTestCases == null)
            {
                throw new ArgumentNullException("selectedTestCases");
            }

            List<TestsuiteInformation> listOfTestsuiteInformation = new List<TestsuiteInformation>();

            // Produces one entry per selected test case, so an empty selection gives an empty
            // list.
            foreach (IBrowsable testcaseBrowasable in selectedTestCases)
            {
                TestsuiteInformation testsuiteInformation = new TestsuiteInformation();
                IDomainObject testcaseDO = testcaseBrowasable.GetService<IDomainObject>();

                // A browsable without a domain object yields a null TestcaseID. Every entry gets
                // the same first path from the payload, or null when the payload has none.
                testsuiteInformation.Data = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "TestcaseID", testcaseDO?.Id },
                    { "FilePath", payload.FilePath.FirstOrDefault() }
                };

                listOfTestsuiteInformation.Add(testsuiteInformation);
            }

            return listOfTestsuiteInformation;
        }

        internal IImportExportPayload GetPayloadWithInitialSettings(ImportExportDialogModes mode, ISettingsService settingService, string storageLocation)
        {
            if (settingService == null)
            {
                throw new ArgumentNullException("settingService");
            }

            // The storage location is a settings key; when it has no stored value, the current
            // working directory is used.
            string fileLocation = Environment.CurrentDirectory;
            if (settingService.SettingExists(storageLocation))
            {
                fileLocation = settingService.GetValue<string>(storageLocation);
            }

            return new ImportExportPayload(mode, fileLocation);
        }

        internal void UpdateExportLocation(ISettingsService settingService, string tiaStorageLocationPath, string oldPath, string newPath)
        {
            if (settingService == null)
            {
                throw new ArgumentNullException("settingService");
            }

            // The location is saved only when the path changed. The string comparison is ordinal
            // and case-sensitive, so a change in letter case alone is also written.
            if (oldPath != newPath)
            {
                settingService.SetValue<string>(tiaStorageLocationPath, newPath);
            }
        }
    }
}
