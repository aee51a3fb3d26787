/*
 * Deletes the selected testcases through the Common.Delete workflow, then removes them from the
 * browsable testcase collection of their parent. Each selected testcase becomes its own
 * TestsuiteInformation entry carrying its domain object id and the Testsuite.Delete command, and
 * the whole list goes to the workflow in one call.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Resources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic
{
   internal class DeleteTestcaseLogic
    {
       internal bool ExecuteWorkflow(ISessionInformation session, IList<IBrowsable> testcaseBrowsableList)
       {
           if (session == null)
               throw new ArgumentNullException("session");
           if (testcaseBrowsableList == null)
               throw new ArgumentNullException("testcaseBrowsableList");

           var testsuiteInformation = new List<Welrator.Testsuite.Common.Entity.TestsuiteInformation>();

           // Workaround for multiselect: each selected testcase is deleted with its own entry.
           // Undo works correctly only for deleting one selected node, not for multiple.
           int count = testcaseBrowsableList.Count;
           // Every entry gets the same undo resource: the plural Undo_DeleteTestcases when more
           // than one testcase is selected, the singular one otherwise.
           foreach (var testcaseBrowsable in testcaseBrowsableList)
           {
               var domainObject = testcaseBrowsable.GetService<Base.BL.DomainLogic.Internal.IDomainObject>();
               testsuiteInformation.Add(new Welrator.Testsuite.Common.Entity.TestsuiteInformation()
               {
                   Id = domainObject.Id,
                   UndoDescription = new Welrator.Testsuite.Common.Entity.UndoDescription() { ResourceId = (count > 1 ? "Undo_DeleteTestcases" : "Undo_DeleteTestcase"), ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name, TypeName = typeof(Pnv).FullName, SupportedValues = new object[] { } },
                   CommandId = "Testsuite.Delete"
               });
           }

           // reference of parent is used in workflow
           IBrowsable parent = testcaseBrowsableList[0].GetService<ParentBrowsable>().Parent;

           // Only the first entry's parent is used, so the list must hold at least one testcase,
           // and the workflow runs against that single parent for all entries.
           var platformWrapper = new Welrator.Testsuite.Common.Entity.PlatformWrapper(parent);
           var workflow = session.WorkflowManager.GetWorkflow("Common.Delete");
           var result = workflow.Execute(platformWrapper, testsuiteInformation, false);
           // A failed workflow leaves the browsable collection untouched.
           if (result.Status != Base.BL.Workflow.Internal.Status.Success)
           {
               return false;
           }

           TestcaseCollection childTestcaseCollection = new TestcaseBrowsableUtility().GetTestcaseCollection(session, parent);
           // Returns true only when the workflow succeeded, the parent's collection was found and
           // its Delete reported success. EventContext.External is passed to that Delete.
           return childTestcaseCollection != null && childTestcaseCollection.Delete(testcaseBrowsableList, Welrator.Testsuite.Common.Entity.EventContext.External);
       }
    }
}
