/*
 * Updates a test case by choosing a data access operation from the keys in the first entry's Data
 * and passing the whole list to the data access manager. Test case data, folding information, and
 * the Author, Version or Comment meta attributes each map to their own operation. A request with
 * none of these ends in Error without touching the data layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal class UpdateTestcase : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;

        internal UpdateTestcase(IDataAccessManager dalManager)
        {
            if (dalManager == null)
            {
                throw new ArgumentNullException("dalManager");
            }

            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // Only the first entry decides the operation. A null list throws from FirstOrDefault,
            // and an empty list lands in the check below.
            var information = informationList.FirstOrDefault();

            if (information == null)
            {
                throw new ArgumentException("NULL entries in the collection");
            }

            if (information.Data == null)
            {
                throw new ArgumentException("Data is NULL");
            }

            // Starts at the enum's zero value, and a branch below replaces it only when its key is
            // found.
            TestcaseOperation operation = 0;
            var metaAttributes = new []{"Author", "Version", "Comment"};

            // Branch order sets precedence. Data holding both FoldingInformation and Author gives
            // FoldingInformationUpdate, and TestcaseData wins over both.
            if (information.Data.ContainsKey("TestcaseData"))
            {
                operation = TestcaseOperation.Update;
            }
            else if (information.Data.ContainsKey("FoldingInformation"))
            {
                operation = TestcaseOperation.FoldingInformationUpdate;
            }
            else if (information.Data.Any(x => metaAttributes.Contains(x.Key)))
            {
                operation = TestcaseOperation.MetaAttributesChanged;
            }

            if (operation == TestcaseOperation.None)
            {
                return new WorkflowResult(GetType().Name, string.Empty)
                {
                    Result = null,
                    Status = Status.Error
                };
            }

            object result = m_DalManager.Execute(platformWrapper, operation, informationList);

            var workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)result ? Status.OK : Status.Error
            };

            return workflowResult;
        }
    }
}
