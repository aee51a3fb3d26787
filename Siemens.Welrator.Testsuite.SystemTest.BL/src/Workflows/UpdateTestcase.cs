/*
 * Updates one kind of test case data, chosen from the keys in the first information record, by
 * issuing the matching update operation to data access. The data access bool becomes Success or
 * Failure. When no recognized key is present, no call is made and Failure is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
   internal class UpdateTestcase : IWorkflow
   {
      private readonly IDataAccessManager m_DalManager;

      internal UpdateTestcase(IDataAccessManager dalManager)
      {
         if (dalManager == null)
         {
            throw new ArgumentNullException(nameof(dalManager));
         }

         m_DalManager = dalManager;
      }

      public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
         bool isInteractive = false)
      {
         // Only the first record selects the operation, but the whole list is passed to data
         // access.
         var testsuiteInformation = informationList.FirstOrDefault();
         if (testsuiteInformation == null)
         {
            throw new ArgumentException("NULL entries in the collection");
         }

         if (testsuiteInformation.Data == null)
         {
            throw new ArgumentException("Data is NULL");
         }

         var update = TestcaseOperation.None;
         var metaAttributes = new[] {"Author", "Version", "Comment"};
         // Keys are checked in priority order. A record holding both TestcaseData and Author
         // selects only the test case data update, and FoldingInformation wins over the meta
         // attributes.
         if (testsuiteInformation.Data.ContainsKey("TestcaseData"))
         {
            update = TestcaseOperation.UpdateTestcaseForTestcaseData;
         }
         else if (testsuiteInformation.Data.ContainsKey("FoldingInformation"))
         {
            update = TestcaseOperation.UpdateTestcaseForFoldingInfo;
         }
         else if (testsuiteInformation.Data.Any(x => metaAttributes.Contains(x.Key)))
         {
            update = TestcaseOperation.UpdateTestcaseForPropertyInfo;
         }

         if (update == TestcaseOperation.None)
         {
            return new WorkflowResult(GetType().Name, string.Empty)
            {
               Result = null,
               Status = Status.Failure
            };
         }

         var updateResult = (bool) m_DalManager.Execute(platformWrapper, update, informationList);

         return new WorkflowResult(GetType().Name, string.Empty)
         {
            Result = null,
            Status = updateResult ? Status.Success : Status.Failure
         };
      }
   }
}
