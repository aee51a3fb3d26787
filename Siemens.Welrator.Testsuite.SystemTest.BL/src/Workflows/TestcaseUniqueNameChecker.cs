/*
 * Checks a test case name through data access's FindTestcaseForName operation and reports the bool
 * answer as the workflow status, with no Result.
 */
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
   internal class TestcaseUniqueNameChecker : IWorkflow
   {
      private readonly IDataAccessManager m_DalManager;

      public TestcaseUniqueNameChecker(IDataAccessManager dalManager)
      {
         // A null manager throws at construction.
         m_DalManager = dalManager ?? throw new ArgumentNullException(nameof(dalManager));
      }

      public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
         bool isInteractive = false)
      {
         // Data access decides what true means for the name. This workflow only maps true to
         // Success and false to Failure.
         var retVal = (bool) m_DalManager.Execute(platformWrapper,
            TestcaseOperation.FindTestcaseForName,
            informationList);

         return new WorkflowResult(GetType().Name, string.Empty)
         {
            Result = null,
            Status = retVal ? Status.Success : Status.Failure
         };
      }
   }
}
