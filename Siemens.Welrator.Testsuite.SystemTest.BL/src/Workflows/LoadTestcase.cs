/*
 * Loads stored system test cases through the data access manager and converts each one into a
 * domain object. A null answer from data access yields Failure with an empty list, so callers get
 * an empty list rather than null. Otherwise the status is Success with one converted object per
 * loaded item.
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
   internal class LoadTestcase : IWorkflow
   {
      private readonly IDataAccessManager m_DalManager;
      private readonly IDomainObjectManager m_DomainManager;

      internal LoadTestcase(IDataAccessManager dalManager, IDomainObjectManager doManager)
      {
         // Both managers are required; a null argument throws here instead of during Execute.
         m_DalManager = dalManager ?? throw new ArgumentNullException(nameof(dalManager));
         m_DomainManager = doManager ?? throw new ArgumentNullException(nameof(doManager));
      }

      /// <summary>
      /// Loads the system test cases
      /// </summary>
      /// <param name="platformWrapper">Input</param>
      /// <param name="informationList">input information collection</param>
      /// <param name="isInteractive">is interactive</param>
      /// <returns>Loaded test cases result</returns>
      public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
         bool isInteractive = false)
      {
         var result = new List<ISystemTestcaseDO>();
         // informationList is passed through unchanged, so data access decides which test cases
         // are loaded. The cast expects a List of ISystemTestcaseDA or null.
         var dals = (List<ISystemTestcaseDA>) m_DalManager.Execute(platformWrapper, TestcaseOperation.LoadTestcase,
            informationList);
         if (dals == null)
            return new WorkflowResult(GetType().Name, string.Empty)
            {
               Result = new List<ISystemTestcaseDO>(),
               Status = Status.Failure
            };

         // Unlike CreateTestcase, conversions are neither filtered for null nor counted. Success
         // only means data access returned a list, and an empty list also yields Success.
         foreach (var system in dals)
         {
            result.Add((ISystemTestcaseDO) m_DomainManager.Create(system));
         }

         return new WorkflowResult(GetType().Name, string.Empty)
         {
            Result = result,
            Status = Status.Success
         };
      }
   }
}
