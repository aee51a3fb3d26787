/*
 * Renames system test cases by handing the information list to data access with the
 * UpdateTestcaseForName operation. The bool it returns becomes Success or Failure, and Result
 * stays null.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
   internal class RenameTestcase : IWorkflow
   {
      private readonly IDataAccessManager m_DalManager;

      internal RenameTestcase(IDataAccessManager dalManager)
      {
         m_DalManager = dalManager ?? throw new ArgumentNullException(nameof(dalManager));
      }

      public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
         bool isInteractive = false)
      {
         // The cast requires a bool answer: false maps to Failure, while a null or non-bool answer
         // throws on the cast instead of producing a status.
         var renameResult = (bool) m_DalManager.Execute(platformWrapper, TestcaseOperation.UpdateTestcaseForName,
            informationList);
         return new WorkflowResult(GetType().Name, string.Empty)
         {
            Result = null,
            Status = renameResult ? Status.Success : Status.Failure
         };
      }
   }
}
