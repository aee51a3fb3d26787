/*
 * Runs the create-testcase workflow under the folder linked to the selected browsable, then adds
 * the created testcases to the browsable tree. The parent folder and its injection dictionary come
 * from TestcaseBrowsableUtility; the dictionary becomes the workflow's data, with an operation
 * type added. The testcase collection is looked up before the workflow runs; if that lookup
 * returns null, it is looked up again afterwards from the system test folder. Only a Success
 * status leads to tree updates.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
    /// <summary>
    /// Workflow class for testcase creation
    /// </summary>
	public class CreateTestcase
	{
        /// <summary>
        /// Execute the create testcase workflow.
        /// </summary>
        /// <param name="session">The session to be used</param>
        /// <param name="selectedBrowsable">The node where range has to be added.</param>
        /// <param name="testcaseBrowsables">The created testcase browsable.</param>
        /// <returns><c>true</c> If successfully added <c>false</c> otherwise </returns>
        public bool ExecuteWorkflow(ISessionInformation session, IBrowsable selectedBrowsable, out List<IBrowsable> testcaseBrowsables)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException("selectedBrowsable");
            }

		    Dictionary<String, Object> injections;
            var utility = new TestcaseBrowsableUtility();
            // Besides the folder, this fills the injections dictionary, which the record below
            // uses as its Data.
            var folderBrowsable = utility.InitializeParentFolder(selectedBrowsable, out injections);

		    // Can return null; that case is handled after the workflow has run.
		    var testcaseCollection = utility.GetTestcaseCollection(session, folderBrowsable);

		    var workflow = session.WorkflowManager.GetWorkflow("Testsuite.SystemTest.CreateTestcase");

		    var platformWrapper = new PlatformWrapper(folderBrowsable);
            // Dictionary.Add throws if the utility already put an "OperationType" key into the
            // injections.
            injections.Add("OperationType", "CreateTestcase");
		    var testsuite = new TestsuiteInformation
		    {
		        UndoDescription = 
		            new UndoDescription
		            {
		                ResourceId = "Undo_CreateTestcase",
		                ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name,
		                TypeName = typeof(Pnv).FullName,
		                SupportedValues = new object[0]
		            },
                Data = injections,
		        CommandId = "Testsuite.Create"
		    };

		    var testsuiteCollection = new List<TestsuiteInformation> { testsuite };

		    var result = workflow.Execute(platformWrapper, testsuiteCollection, false);

		    var systemtestFolder  = utility.GetSystemTestFolder(selectedBrowsable);

            // Uses the system test folder, not the initialized parent folder, for this second
            // lookup.
            if (testcaseCollection == null)
            {
                testcaseCollection = utility.GetTestcaseCollection(session, systemtestFolder);
            }


            // On failure the out list is empty rather than null, and nothing is added to the tree.
            if (result.Status != Base.BL.Workflow.Internal.Status.Success)
            {
                testcaseBrowsables = new List<IBrowsable>();
                return false;
            }

		    // On success the workflow result must be a List<ISystemTestcaseDO>, otherwise this
		    // cast throws.
		    var resultCollection = (List<ISystemTestcaseDO>)result.Result;
            // The browsables returned by Add are handed back to the caller as the newly created
            // testcases.
            testcaseBrowsables = testcaseCollection.Add(resultCollection, systemtestFolder, true);
            return true;
		}
	}
}
