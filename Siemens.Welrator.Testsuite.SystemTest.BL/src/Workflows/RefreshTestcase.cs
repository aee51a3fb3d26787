/*
 * Refreshes Opcua folder data for each scope listed in the first test suite record and returns the
 * refreshed results in scope order. It applies the same validation as LoadServerInterfaces, but it
 * hands each whole ScopeData to Refresh rather than splitting it into Read arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
    internal class RefreshTestcase : IWorkflow
    {
        private IOpcuaDataManager m_OpcuaDataManager;
        public RefreshTestcase(IOpcuaDataManager opcuaDataManager)
        {
            m_OpcuaDataManager = opcuaDataManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // A null list, an empty list, a null first entry or a missing ScopeDatas key each
            // throw, so only a well-formed first record reaches the Refresh calls.
            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input information list is empty");
            }

            TestsuiteInformation testsuiteInformation = informationList.FirstOrDefault();
            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException(nameof(testsuiteInformation));
            }

            if (!testsuiteInformation.Data.ContainsKey("ScopeDatas"))
            {
                throw new ArgumentException("Test suite information doesn't have required information");
            }

            var result = new WorkflowResult(GetType().Name, string.Empty) { Status = Status.Failure };

            // If ScopeDatas holds something other than a List<ScopeData>, the cast yields null and
            // the result stays Failure with Result unset.
            var scopeDatas = testsuiteInformation.Data["ScopeDatas"] as List<ScopeData>;
            var opcuaResult = new List<ICollection<IOpcuaFolderReaderResult>>();
            if (scopeDatas != null)
            {
                opcuaResult.AddRange(scopeDatas.Select(scopeData => m_OpcuaDataManager.Refresh(scopeData)));
                result.Result = opcuaResult;
                result.Status = Status.Success;
            }

            return result;
        }
    }
}
