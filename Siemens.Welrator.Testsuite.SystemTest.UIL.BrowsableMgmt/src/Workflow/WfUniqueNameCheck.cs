/*
 * Asks the session's "Testsuite.SystemTest.UniqueNameCheck" workflow whether a candidate name is
 * allowed for a test case. The ParentId and Id of the domain object and the candidate name go into
 * one TestsuiteInformation, with an update command id and an undo description. The workflow's
 * result is returned unchanged; the caller interprets its Status.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Workflow
{
    /// <summary>
    /// Holds no state, so a new instance can be created for each check.
    /// </summary>
    internal class WfUniqueNameCheck
    {        
        internal IWorkflowResult CheckIfNameIsUnique(ISessionInformation session, IDomainObject testcaseDomainObject, string nameValue)
        {
            if(session == null)
            {
                throw new System.ArgumentNullException("session");
            }
            if(testcaseDomainObject == null)
            {
                throw new System.ArgumentNullException("testcaseDomainObject");
            }
            // Both empty and null names are rejected here, each with ArgumentNullException.
            if(string.IsNullOrEmpty(nameValue))
            {
                throw new System.ArgumentNullException("nameValue");
            }

            // The wrapper gets no browsable. The object to check is described only through the
            // ParentId, Id and Name fields set below.
            var platformWrapper = new PlatformWrapper(null);

            IWorkflow wfUniqueNameCheck = session.WorkflowManager.GetWorkflow("Testsuite.SystemTest.UniqueNameCheck");

            TestsuiteInformation testsuiteInformation;

            testsuiteInformation = new TestsuiteInformation
            {
                ParentId = testcaseDomainObject.ParentId,
                Id = testcaseDomainObject.Id,
                Data = new Dictionary<string, object> { { "Name", nameValue } },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_Update",
                    ResourceAssembly = typeof(Common.StringResources.Pnv).Assembly.ManifestModule.Name,
                    TypeName = typeof(Common.StringResources.Pnv).FullName,
                    SupportedValues = new object[] { }
                },
                CommandId = "Testsuite.Update",
            };

            return wfUniqueNameCheck.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInformation }, false);
        }
    }
}
