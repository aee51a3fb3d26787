/*
 * Creates new system test cases with default values and returns them as domain objects. The data
 * access manager builds data access objects from the information list, and the domain object
 * manager converts each one. The status tells whether the number of non-null objects equals the
 * number of requested entries.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
   internal class CreateTestcase : IWorkflow
   {
      private readonly IDataAccessManager m_DalManager;
      private readonly IDomainObjectManager m_DomainManager;

      internal CreateTestcase(IDataAccessManager dalManager, IDomainObjectManager doManager)
      {
         // Both managers are required, so a null argument fails at construction rather than on the
         // first Execute call.
         m_DalManager = dalManager ?? throw new ArgumentNullException(nameof(dalManager));
         m_DomainManager = doManager ?? throw new ArgumentNullException(nameof(doManager));
      }

      public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
         bool isInteractive = false)
      {
         if (informationList == null)
         {
            throw new ArgumentNullException(nameof(informationList));
         }

         var result = new List<ISystemTestcaseDO>();
         var dals = (List<ISystemTestcaseDA>) m_DalManager.Execute(platformWrapper,
            TestcaseOperation.CreateTestcaseWithDefaultValues, informationList);

         foreach (var systemTestcaseDA in dals)
         {
            result.Add((ISystemTestcaseDO) m_DomainManager.Create(systemTestcaseDA));
         }

         // Null conversions are dropped before counting. With three requested entries and one null
         // conversion, the count is two, so the status is Failure while the two objects are still
         // returned.
         result.RemoveAll(x => x == null);
         return new WorkflowResult(GetType().Name, string.Empty)
         {
            Result = result,
            // we have same number of args in create testsuite
            Status = result.Count == informationList.Count ? Status.Success : Status.Failure
         };
      }
   }
}
