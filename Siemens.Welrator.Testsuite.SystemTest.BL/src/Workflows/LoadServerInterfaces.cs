/*
 * Reads server interface folders through the Opcua data manager for each scope listed in the first
 * test suite record. Each ScopeData supplies a test case Id, target location and interface type to
 * one Read call, and the collected results become Result in scope order. Malformed input throws
 * before any read. Only a ScopeDatas value that is not a List<ScopeData> yields a Failure result.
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
   internal class LoadServerInterfaces : IWorkflow
   {
      private IOpcuaDataManager m_OpcuaDataManager;
      public LoadServerInterfaces(IOpcuaDataManager opcuaDataManager)
      {
         m_OpcuaDataManager = opcuaDataManager;
      }

      public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
      {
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

         // The first record must carry a ScopeDatas key; records after the first are ignored.
         if (!testsuiteInformation.Data.ContainsKey("ScopeDatas"))
         {
            throw new ArgumentException("Test suite information doesn't have required information");
         }

         var result = new WorkflowResult(GetType().Name, string.Empty) { Status = Status.Failure };

         // The as cast gives null when the stored value has another type. That leaves Result unset
         // and keeps the preset Failure status.
         var scopeDatas = testsuiteInformation.Data["ScopeDatas"] as List<ScopeData>;
         var opcuaResult = new List<ICollection<IOpcuaFolderReaderResult>>();
         if (scopeDatas != null)
         {
            opcuaResult.AddRange(scopeDatas.Select(scopeData => m_OpcuaDataManager.Read(scopeData.SystemTestcaseId, scopeData.TargetLocation, scopeData.ServerInterfaceType)));
            result.Result = opcuaResult;
            result.Status = Status.Success;
         }

         return result;
      }
   }
}
