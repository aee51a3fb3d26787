/*
 * Asks the "Testsuite.TestcaseName.UniqueCheck" workflow whether a name is free for a testcase.
 * The request is one update work item with the testcase's parent id, its own id and the proposed
 * name. The caller reads uniqueness from the result's Unique status.
 */
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow
{
    internal class WfTestcaseUniqueName
    {
        internal IWorkflowResult Unique(ISessionInformation session, IDomainObject testcaseDomainObject, string nameValue)
        {
            if (session == null) { throw new ArgumentNullException("session"); }
            if (testcaseDomainObject == null) { throw new ArgumentNullException("testcaseDomainObject"); }
            // An empty name throws ArgumentNullException rather than returning a result, so
            // callers must screen out blank names first.
            if (string.IsNullOrEmpty(nameValue)) { throw new ArgumentNullException("nameValue"); }

            // No platform node is passed; the check relies only on the parent and testcase ids in
            // the work item.
            var platformWrapper = new PlatformWrapper(null);
            var workflow = session.WorkflowManager.GetWorkflow("Testsuite.TestcaseName.UniqueCheck");

            var testsuiteInformation = new TestsuiteInformation
            {
                ParentId = testcaseDomainObject.ParentId,
                Id = testcaseDomainObject.Id,
                Data = new Dictionary<string, object>() { { "Name", nameValue } },
                UndoDescription = new UndoDescription()
                {
                    ResourceId = "Undo_Update",
                    ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name,
                    TypeName = typeof(Pnv).FullName,
                    SupportedValues = new object[] { }
                },
                CommandId = "Testsuite.Update"
            };

            // The raw result is returned, and it may carry any status; this method does not
            // interpret it.
            return workflow.Execute(platformWrapper, new List<TestsuiteInformation>() { testsuiteInformation });
        }
    }
}
