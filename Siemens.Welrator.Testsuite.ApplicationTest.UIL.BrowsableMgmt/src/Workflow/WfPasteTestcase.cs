/*
 * Pastes copied testcase browsables under a target browsable by running the "Common.Paste"
 * workflow once with one work item per copied object. Each item carries the copied browsable, its
 * name and whether scope may be pasted. GetPlatformWrapper then picks the node the workflow runs
 * against. It also tells the workflow, through the first item only, whether an application-test
 * folder must be created first.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow
{
    internal class WfPasteTestcase
    {
        private readonly ISessionInformation m_Session;

        public WfPasteTestcase(ISessionInformation session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            m_Session = session;
        }

        internal IWorkflowResult Paste(List<IBrowsable> copiedBrowsables, IBrowsable parentBrowsable, CopySourceType sourceType)
        {

            if (copiedBrowsables == null) { throw new ArgumentNullException("copiedBrowsables"); }
            if (parentBrowsable == null) { throw new ArgumentNullException("parentBrowsable"); }


            var informationList = new List<TestsuiteInformation>();
            // The workflow is looked up before the list is built and is used without a null check,
            // so a missing "Common.Paste" registration fails at Execute.
            var workflow = m_Session.WorkflowManager.GetWorkflow("Common.Paste");

            foreach (var copiedBrowsable in copiedBrowsables)
            {
                // The id is left empty because the pasted copy has no id yet. "Name" is null when
                // the browsable has no property container or no name property. "PasteScopeAllowed"
                // is true only when the copy came from a test project.
                informationList.Add(new TestsuiteInformation
                {
                    Id = string.Empty,
                    Data = new Dictionary<string, object>
                    {
                        {"CoreObjectData", copiedBrowsable},
                        {
                            "Name",
                            copiedBrowsable.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue
                                .ToString()
                        },
                        { "PasteScopeAllowed", sourceType == CopySourceType.TestProject}
                    },
                    UndoDescription = new UndoDescription()
                    {
                        ResourceId = "Undo_CopyTestcase",
                        ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name,
                        TypeName = typeof(Pnv).FullName,
                        SupportedValues = new object[] { }
                    },
                    CommandId = "Testsuite.Paste"
                });
            }

            // This must run after the loop, because it adds the "CreateCoreFolder" key to the
            // first item in the list.
            var platformWrapper = GetPlatformWrapper(parentBrowsable, informationList);
            return workflow.Execute(platformWrapper, informationList);
        }

        /// <summary>
        /// Three cases decide the target. A parent that is not a virtual folder is used as is. A
        /// virtual folder that has an application-test folder redirects to that folder. A virtual
        /// folder without one redirects to its model parent and requests that folder type to be
        /// created.
        /// </summary>
        private static IPlatformWrapper GetPlatformWrapper(IBrowsable parentBrowsable, List<TestsuiteInformation> informationList)
        {
            var virtualFolder = parentBrowsable as IVirtualFolder;
            // With an empty copiedBrowsables list, First throws InvalidOperationException before
            // the workflow runs.
            var informationData = informationList.First();
            IPlatformWrapper platformWrapper = new PlatformWrapper(parentBrowsable);
            if (virtualFolder != null)
            {
                var testcaseBrowsableUtility = new TestcaseBrowsableUtility();
                var applicationTestFolder = testcaseBrowsableUtility.GetApplicationTestFolder(parentBrowsable);
                if (applicationTestFolder == null)
                {
                    platformWrapper = new PlatformWrapper(virtualFolder.ModelParent);
                    informationData.Data.Add("CreateCoreFolder", "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder");

                }
                else
                {
                    platformWrapper = new PlatformWrapper(applicationTestFolder);
                    // An empty string, rather than a missing key, tells the workflow that no
                    // folder needs creating, so the key is present in every branch.
                    informationData.Data.Add("CreateCoreFolder", string.Empty);
                }
            }
            else
            {
                informationData.Data.Add("CreateCoreFolder", string.Empty);
            }

            return platformWrapper;
        }
    }
}
