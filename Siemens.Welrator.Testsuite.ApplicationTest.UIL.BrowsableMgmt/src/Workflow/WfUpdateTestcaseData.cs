/*
 * Writes changes to one application-test testcase through session workflows, with undo information
 * attached. The constructor accepts only browsables of type "ApplicationTest.Browsable.Testcase"
 * and caches their testcase domain object. Both methods then send a single "Testsuite.Update" work
 * item, keyed by that object's id, against a wrapper on the testcase's parent browsable.
 * UpdateMetaData sets one named value through "Testsuite.ApplicationTest.UpdateTestcase".
 * RenameTestcase sets "Name" through "Application.Rename".
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow
{
    internal class WfUpdateTestcaseData
    {
        private readonly ISessionInformation m_Session;
        private readonly IBrowsable m_TestcaseBrowsable;
        private readonly ITestcaseDO m_TestcaseDO;

        public WfUpdateTestcaseData(ISessionInformation session, IBrowsable testcaseBrowsable)
        {
            if (session == null) { throw new ArgumentNullException("session"); }
            if (testcaseBrowsable == null) { throw new ArgumentNullException("testcaseBrowsable"); }

            // The type name must match exactly; any other browsable throws ArgumentException
            // before any field is set.
            var browsableType = testcaseBrowsable.GetBrowsableType();
            if (browsableType.TypeName != "ApplicationTest.Browsable.Testcase")
            {
                throw new ArgumentException("testcaseBrowsable is not of type Testcase");
            }

            m_Session = session;
            m_TestcaseBrowsable = testcaseBrowsable;
            // The domain object is fetched once here, so both methods use the same object for its
            // id and its current name.
            m_TestcaseDO = testcaseBrowsable.GetService<ITestcaseDO>();
        }



        /// <summary>
        /// The adapter name is used as the only key in the data dictionary, so one call changes
        /// exactly one value. Its undo entry uses the property-modified text with no arguments.
        /// </summary>
        internal IWorkflowResult UpdateMetaData(string adapterName, object adapterValue)
        {
            if (string.IsNullOrEmpty(adapterName)) { throw new ArgumentNullException("adapterName"); }
            if (adapterValue == null) { throw new ArgumentNullException("adapterValue"); }

            var workflow = m_Session.WorkflowManager.GetWorkflow("Testsuite.ApplicationTest.UpdateTestcase");

            // Each call resolves the parent again, so it follows the testcase's current parent
            // rather than the parent at construction.
            var testcasePlatformWrapper = new PlatformWrapper(m_TestcaseBrowsable.GetService<ParentBrowsable>().Parent);

            var testsuiteInformation = new TestsuiteInformation
            {
                CommandId = "Testsuite.Update",
                Id = m_TestcaseDO.Id,
                Data = new Dictionary<string, object> { { adapterName, adapterValue } },
                UndoDescription = new UndoDescription()
                {
                    ResourceId = "UndoRedo_PropertyModified",
                    ResourceAssembly = typeof(ApplicationTest.Common.Resources.Editor).Assembly.ManifestModule.Name,
                    TypeName = typeof(ApplicationTest.Common.Resources.Editor).FullName,
                    SupportedValues = new object[] { }
                }
            };

            return workflow.Execute(testcasePlatformWrapper, new List<TestsuiteInformation>
            {
                testsuiteInformation
            });
        }

        /// <summary>
        /// An empty string is accepted here; only null throws.
        /// </summary>
        internal IWorkflowResult RenameTestcase(string renamedValue)
        {
            if (renamedValue == null) { throw new ArgumentNullException("renamedValue"); }

            var workflowManager = m_Session.WorkflowManager;
            var platformWrapper = new PlatformWrapper(m_TestcaseBrowsable.GetService<ParentBrowsable>().Parent);
            var workflow = workflowManager.GetWorkflow("Application.Rename");

            // The undo entry takes the old and new names as its arguments. The old name is read
            // from the domain object at call time, so it must be built before the workflow changes
            // it.
            var testsuiteInformation = new TestsuiteInformation
            {
                Id = m_TestcaseDO.Id,
                Data = new Dictionary<string, object> { { "Name", renamedValue } },
                UndoDescription = new UndoDescription()
                {
                    ResourceId = "Undo_Update",
                    ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name,
                    TypeName = typeof(Pnv).FullName,
                    SupportedValues = new object[] { m_TestcaseDO.Name, renamedValue }
                },
                CommandId = "Testsuite.Update"
            };

            return workflow.Execute(platformWrapper, new List<TestsuiteInformation>() { testsuiteInformation });
        }
    }
}
