/*
 * Turns the selected testcase browsables into one TestsuiteInformation entry each, in the same
 * order. Each entry's Data holds the testcase's domain-object id and the payload's first file
 * path, so every entry shares that path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility
{
    internal class TestsuiteInfoConverter
    {
        /// <summary>
        /// This method which will convert a browsable into testsuiteinformation entity.
        /// </summary>
        /// <param name="selectedTestCases">List of selected testcase browsable</param>
        /// <param name="payload">The payload contain file path</param>
        /// <returns>list of testsuite information</returns>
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

            var exportTestsuiteInfo = new List<TestsuiteInformation>();
            foreach (IBrowsable selectedBrowsable in selectedTestCases)//Selected browsable
            {
                var tsInfo = new TestsuiteInformation();
                // A browsable without a domain object still yields an entry, with a null
                // TestcaseID.
                IDomainObject domainObject = selectedBrowsable.GetService<IDomainObject>();
                // Only the first path is used, and an empty FilePath sequence gives null.
                tsInfo.Data = new Dictionary<string, object>
                {
                        { "TestcaseID", domainObject?.Id },
                        { "FilePath", payload.FilePath.FirstOrDefault() }
                 };
                exportTestsuiteInfo.Add(tsInfo);
            }
            return exportTestsuiteInfo;
        }
    }
}
