/*
 * Saves a test case's scope settings by passing the information list to data access as an
 * UpdateTestcaseScope operation. The bool answer is reported as Success or Failure, with a null
 * Result.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
   internal class SaveSystemTestScope : IWorkflow
   {
      private readonly IDataAccessManager m_DalManager;

      internal SaveSystemTestScope(IDataAccessManager dalManager)
      {
         m_DalManager = dalManager;
      }

      public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
         bool isInteractive = false)
      {
         // Data access must answer with a bool. A false answer gives Failure, while a null or
         // non-bool answer throws on the cast.
         var updateResult = (bool) m_DalManager.Execute(platformWrapper, TestcaseOperation.UpdateTestcaseScope,
            informationList);
         return new WorkflowResult(GetType().Name, string.Empty)
         {
            Result = null,
            Status = updateResult ? Status.Success : Status.Failure
         };
      }
   }
}
