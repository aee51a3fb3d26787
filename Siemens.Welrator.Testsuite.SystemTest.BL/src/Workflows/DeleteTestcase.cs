/*
 * Deletes system test cases through the data access manager, then clears the Opcua data manager
 * entry keyed by the first entry's Id. The bool from the delete operation sets Success or Failure,
 * and Result is null. The clear runs after the delete call returns, whatever its outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
   internal class DeleteTestcase : IWorkflow
   {
      private IDataAccessManager m_DalManager;
      private readonly IOpcuaDataManager m_OpcuaDataManager;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="dalManager">Data access manager object</param>
      /// <param name="opcuaDataManager">opcua dataAccess Manager</param>
      internal DeleteTestcase(IDataAccessManager dalManager, IOpcuaDataManager opcuaDataManager)
      {
         // Both dependencies are required; a null one throws ArgumentNullException at
         // construction.
         if (dalManager == null)
            throw new ArgumentNullException(nameof(dalManager));

         if (opcuaDataManager == null)
            throw new ArgumentNullException(nameof(opcuaDataManager));

         m_DalManager = dalManager;
         m_OpcuaDataManager = opcuaDataManager;
      }

      /// <summary>
      /// Execute DeleteTestcase
      /// </summary>
      /// <param name="platformWrapper">Platform wrapper input</param>
      /// <param name="informationList">Information list collection</param>
      /// <param name="isInteractive">is interactive</param>
      /// <returns>DeleteTestcase result</returns>
      public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
         bool isInteractive = false)
      {
         var deleteResult =
            (bool) m_DalManager.Execute(platformWrapper, TestcaseOperation.DeleteTestcase, informationList);
         // Only the first entry's Id is passed on to Clear. With a null or empty list, the Id
         // passed is null.
         ClearOpcuaCache(informationList?.FirstOrDefault()?.Id);
         return new WorkflowResult(GetType().Name, string.Empty)
         {
            Result = null,
            Status = deleteResult ? Status.Success : Status.Failure
         };
      }

      /// <summary>
      /// Wraps the single Id in a one-element list, the form in which it is handed to Clear.
      /// </summary>
      private void ClearOpcuaCache(string systemTestcaseId)
      {
         m_OpcuaDataManager.Clear(new List<string>() {systemTestcaseId});
      }
   }
}
