/*
 * Helpers around an import/export payload. They build a payload whose starting directory comes
 * from a stored setting, falling back to the current directory. They turn selected browsables into
 * TestsuiteInformation records that carry the test case id and the payload's first file path. They
 * write a changed export location back to the settings service. The class holds no state, so each
 * method works only on its arguments.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using static Siemens.Automation.Basics.Extensions.BasicsExtensions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.ImportExport
{
    internal class ImportExportUtility
    {
        /// <summary>
        /// Translate the Browsable selection to TestsuiteInformation list.
        /// </summary>
        /// <param name="selectedTestCases">Selected checkboxes.</param>
        /// <param name="payload">Wizard payload.</param>
        /// <returns>Translated testcase browsables.</returns>
        internal List<TestsuiteInformation> ConvertBrowsableToTestsuiteInformation(List<IBrowsable> selectedTestCases, IImportExportPayload payload)
        {
            // Both arguments are checked before any record is built, so a null input never yields
            // a partial list.
            if (payload == null)
            {
                throw new ArgumentNullException(nameof(payload));
            }
            if (selectedTestCases == null)
            {
                throw new ArgumentNullException(nameof(selectedTestCases));
            }
            List<TestsuiteInformation> testcaseExportList = new List<TestsuiteInformation>();
            foreach (var testcase in selectedTestCases)
            {
                var testcaseInfo = new TestsuiteInformation();
                // If the browsable provides no domain object, the ?. leaves the TestcaseID entry
                // null instead of throwing.
                var browsableDomain = testcase.GetService<Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal.IDomainObject>();
                var testId = browsableDomain?.Id;
                // Every record gets the same path, the first entry of payload.FilePath, or null
                // when that list is empty. For example, two selected test cases and one save path
                // give two records that point to that one path.
                testcaseInfo.Data = new Dictionary<string, object> { { "TestcaseID", testId }, { "FilePath", payload.FilePath.FirstOrDefault() } };
                testcaseExportList.Add(testcaseInfo);
            }
            return testcaseExportList;
        }

        /// <summary>
        /// Returns payload with basic settings.
        /// </summary>
        internal IImportExportPayload GetPayloadWithInitialSettings(ImportExportDialogModes mode, ISettingsService settingService, string storageLocation)
        {
            if (settingService == null)
            {
                throw new ArgumentNullException(nameof(settingService));
            }
            // The current working directory is used when nothing is stored under storageLocation.
            string settingValue = Environment.CurrentDirectory;
            if (settingService.SettingExists(storageLocation))
            {
                settingValue = settingService.GetValue<string>(storageLocation);
            }
            return new ImportExportPayload(mode, settingValue);
        }

        /// <summary>
        /// Takes backup of export file path.
        /// </summary>
        internal void UpdateExportLocation(ISettingsService settingService, string tiaStorageLocationPath, string oldPath, string newPath)
        {
            if (settingService == null)
            {
                throw new ArgumentNullException(nameof(settingService));
            }
            // A setting is written only when the path changed. This is plain string equality, so
            // "C:\A" versus "c:\a" still counts as a change and writes the value.
            if (oldPath != newPath)
            {
                settingService.SetValue(tiaStorageLocationPath, newPath);
            }
        }
    }
}
