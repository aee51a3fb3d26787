/*
 * Collects the execution-scope details of a set of testcases into a single TestsuiteInformation.
 * The server-interface loading workflow uses it as its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Utility
{
    class WorkflowUitility
    {
        /// <summary>
        /// Builds one ScopeData per browsable, in order, and stores the whole list under the
        /// "ScopeDatas" key of a single record. A null list throws when the foreach starts.
        /// </summary>
        internal TestsuiteInformation ConvertBrowsableToTestsuiteInformationOfScopeData(List<IBrowsable> testcaseBrowsables)
        {
            List<ScopeData> listTestcaseData = new List<ScopeData>(); 
            
            foreach (IBrowsable testcaseBrowsable in testcaseBrowsables)
            {
                var testcaseDo = testcaseBrowsable.GetService<ISystemTestcaseDO>();
                // Only the first execution scope of each testcase is used. A missing testcase
                // domain object, missing scopes or an empty scope list all end in null here.
                ISystemTestScopeDO systemTestScopeDo = testcaseDo?.ExecutionScope?.FirstOrDefault();
                if (systemTestScopeDo == null)
                {
                    // One testcase without a usable scope aborts the whole conversion, so no
                    // partial list is returned.
                    throw new InvalidOperationException();
                }
                ScopeData scopeData = new ScopeData(testcaseDo.Id, systemTestScopeDo.OpcuaAddress, systemTestScopeDo.TargetFolderPath, systemTestScopeDo.ServerInterfaceType);
                listTestcaseData.Add(scopeData);
            }

            TestsuiteInformation testsuiteInformationOfScopeData = new TestsuiteInformation();
            testsuiteInformationOfScopeData.Data.Add("ScopeDatas", listTestcaseData);
            return testsuiteInformationOfScopeData;
        }
    }
}
