/*
 * Deletes the given testcases in two steps. First the common delete workflow removes the domain
 * objects; after that succeeds, the matching browsables are removed from the testcase collection
 * under their parent. The result is true only if both steps succeed.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
    /// <summary>
    /// Deletes a testcase.
    /// </summary>
    public class DeleteTestcaseLogic
    {
        /// <summary>
        /// Executes the delete testcase logic.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="testcaseBrowsableList">The testcase browsable.</param>
        /// <returns>True if testcase is deleted, else false</returns>
        public bool ExecuteWorkflow(ISessionInformation session, IList<IBrowsable> testcaseBrowsableList)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (testcaseBrowsableList == null)
            {
                throw new ArgumentNullException("testcaseBrowsableList");
            }

            // One record per selected testcase, each carrying that testcase's domain-object Id.
            var testcaseCollection = new List<TestsuiteInformation>();

            var selectionCount = testcaseBrowsableList.Count;

            foreach (var testcaseBrowsable in testcaseBrowsableList)
            {
                // Assumes every browsable provides a domain-object service; the Id access below
                // fails otherwise.
                var doService = testcaseBrowsable.GetService<IDomainObject>();
				testcaseCollection.Add(new TestsuiteInformation
					{
						Id = doService.Id,
						UndoDescription = 
							new UndoDescription
								{ 
									ResourceId = selectionCount > 1 ? "Undo_DeleteTestcases" : "Undo_DeleteTestcase",
									ResourceAssembly = typeof (Pnv).Assembly.ManifestModule.Name,
									TypeName = typeof (Pnv).FullName,
									SupportedValues = new object[0]
								},
                        CommandId = "Testsuite.Delete"
                    });
            }

            // The parent is taken from the first element only, so the list must hold at least one
            // browsable.
            var parent = testcaseBrowsableList[0].GetService<ParentBrowsable>().Parent;

            var workflow = session.WorkflowManager.GetWorkflow("Common.Delete");
            // If the workflow fails, the browsable collection is left untouched.
            if (workflow.Execute(new PlatformWrapper(parent), testcaseCollection, false).Status != Base.BL.Workflow.Internal.Status.Success)
            {
                return false;
            }

            // A missing collection makes the result false even though the workflow already
            // succeeded.
            var testcaseCollectionBrowsable = new TestcaseBrowsableUtility().GetTestcaseCollection(session, parent);
            return testcaseCollectionBrowsable != null && testcaseCollectionBrowsable.Delete(testcaseBrowsableList, EventContext.WorkflowExecution);
        }
    }
}
