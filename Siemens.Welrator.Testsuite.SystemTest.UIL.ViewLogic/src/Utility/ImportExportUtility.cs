/*
 * Helper methods for the testcase import/export dialog. They read and store the last storage
 * location through a settings service, and turn selected testcase browsables into the
 * TestsuiteInformation records that the export workflow uses. The payload built by
 * GetPayloadWithInitialSettings carries the path that ConvertBrowsableToTestsuiteInformation later
 * copies into every record.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Utility
{
    class ImportExportUtility
    {
        /// <summary>
        /// Gets the payload with initial settings.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="settingService">The setting service.</param>
        /// <param name="storageLocation">The storage location.</param>
        internal IImportExportPayload GetPayloadWithInitialSettings(ImportExportDialogModes mode, ISettingsService settingService, string storageLocation)
        {
            if (settingService == null)
            {
                throw new ArgumentNullException("settingService");
            }
            // The process's current working directory is the fallback when no location has been
            // stored under the given setting key.
            var storageLocationPath = Environment.CurrentDirectory;
            // storageLocation is a settings key, not a path; the path is the value stored under
            // that key.
            if (settingService.SettingExists(storageLocation))
            {
                storageLocationPath = settingService.GetValue<string>(storageLocation);
            }
            return new ImportExportPayload(mode, storageLocationPath);
        }

        /// <summary>
        /// Converts the browsable to testsuite information.
        /// </summary>
        /// <param name="selectedTestCases">The selected testcase browsables.</param>
        /// <param name="payload">The payload(Import/Export).</param>
        /// <exception cref="System.ArgumentNullException">
        /// payload
        /// or
        /// selectedTestCases
        /// </exception>
        internal ICollection<TestsuiteInformation> ConvertBrowsableToTestsuiteInformation(IEnumerable<IBrowsable> selectedTestCases, IImportExportPayload payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }
            if (selectedTestCases == null)
            {
                throw new ArgumentNullException("selectedTestCases");
            }
            // Produces exactly one record per input browsable, in input order; an empty input
            // gives an empty collection.
            var testsuiteInformationCollection = new List<TestsuiteInformation>();
            foreach (var selectedTestcase in selectedTestCases)
            {
                var testsuiteInformation = new TestsuiteInformation();
                // If a browsable has no domain-object service, the null-conditional below stores
                // null as its TestcaseID instead of throwing.
                var domainLogicExport = selectedTestcase.GetService<IDomainObject>();
                // Every record gets the same FilePath: the first entry of payload.FilePath, or
                // null if that sequence is empty.
                testsuiteInformation.Data = new Dictionary<string, object>()
                {
                    {
                        "TestcaseID",
                        domainLogicExport?.Id
                    },
                    {
                        "FilePath",
                        payload.FilePath.FirstOrDefault()
                    }
                };
                testsuiteInformationCollection.Add(testsuiteInformation);
            }
            return testsuiteInformationCollection;
        }

        /// <summary>
        /// Updates tha export location
        /// </summary>
        /// <param name="settingService">The setting service.</param>
        /// <param name="tiaStorageLocationPath">TIA setting key for the storage location path.</param>
        /// <param name="oldPath">The previous export storage path.</param>
        /// <param name="newPath">The new export storage path.</param>
        internal void UpdateExportLocation(ISettingsService settingService, string tiaStorageLocationPath, string oldPath, string newPath)
        {
            if (settingService == null)
            {
                throw new ArgumentNullException("settingService");
            }
            // Plain string inequality, so a path that differs only in letter case is still written
            // back. Identical paths leave the setting unchanged.
            if (oldPath != newPath)
            {
                settingService.SetValue(tiaStorageLocationPath, newPath);
            }
        }
    }
}
