/*
 * Prepares and runs platform workflows that paste copied test cases into a target folder, update a
 * test case from a copied object, and check the names of copied test cases before pasting. The
 * constructor fixes the session, whose workflow manager supplies every workflow, and the parent
 * browsable that serves as the paste target. Each method packs its input into a single
 * TestsuiteInformation whose Data dictionary carries keyed values such as "CoreObjectData" and
 * "Name". It then executes a named workflow against a PlatformWrapper around the chosen parent.
 * The utility object locates the application-test folder beneath the parent, both for choosing the
 * paste parent and for the update and uniqueness workflows.
 */
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Automation.Basics.Extensions;
using DomainServices = Siemens.Automation.DomainServices.FolderService;
using H = Siemens.Automation.Basics;
using M = Siemens.Automation.Basics.Browsing;
using Resource = Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic
{
    /// <summary>
    /// Paste with option logic class
    /// </summary>
    class PasteWithOptionsLogic
    {
        #region Private Members

        /// <summary>
        /// Used to find the application-test folder beneath m_FolderBrowsable; a null result there
        /// changes where pastes go.
        /// </summary>
        private readonly TestcaseBrowsableUtility m_TestcaseUtility;
        private readonly ISessionInformation m_Session;
        /// <summary>
        /// The browsable that the user pasted onto; it may be a virtual folder or another parent.
        /// </summary>
        private readonly H.Browsing.IBrowsable m_FolderBrowsable;

        #endregion

        #region Constructors
        /// <summary>        
        /// Paste with option logic class constructor
        /// </summary>
        /// <param name="testcaseUtility">TestcaseBrowsableUtility to use the utility of test case</param>
        /// <param name="session">Session information for executing the pasteworkflow</param>
        /// <param name="parentBrowsable">The parent browsable of the copied pasted test case</param>
        public PasteWithOptionsLogic(TestcaseBrowsableUtility testcaseUtility, ISessionInformation session, H.Browsing.IBrowsable parentBrowsable)
        {
            // Session and parent are required because every method reads them; testcaseUtility is
            // stored without a check.
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (parentBrowsable == null)
            {
                throw new ArgumentNullException("parentBrowsable");
            }

            m_Session = session;
            m_TestcaseUtility = testcaseUtility;
            m_FolderBrowsable = parentBrowsable;
        }
        #endregion
        #region Internal Members
        #region  Method
        /// <summary>
        /// Paste copied test case data to selected target.
        /// </summary>
        /// <param name="testcase">test case browsable</param>
        internal List<ITestcaseDO> PasteTestcaseWorkflow(H.Browsing.IBrowsable testcase)
        {
            if (testcase == null)
            {
                throw new ArgumentNullException("testcase");
            }
            Base.BL.Workflow.Internal.IWorkflowManager workFlowManagerInstance = m_Session.WorkflowManager;
            // The payload passes the copied browsable and its core Name, which is null when the
            // property container or Name entry is missing. It also sets "PasteScopeAllowed" to
            // false and an undo description taken from the Pnv resource type.
            TestsuiteInformation testsuiteInfo = new TestsuiteInformation
            {
                Id = string.Empty,
                Data = new Dictionary<string, Object>() { {"CoreObjectData", testcase}, 
                    {"Name", testcase.GetService<H.DataBinding.IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString()}, {"PasteScopeAllowed", false}, },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_CopyTestcase",
                    ResourceAssembly = typeof(Resource.Pnv).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resource.Pnv).FullName,
                    SupportedValues = new Object[] { }
                },
                CommandId = "Testsuite.Paste"
            };

            // The `as` cast yields null when the paste target is not a virtual folder, which
            // selects the else branch below.
            DomainServices.IVirtualFolder virtualFolder = m_FolderBrowsable as DomainServices.IVirtualFolder;
            // Default parent is the paste target itself; the virtual-folder branch below may
            // replace it.
            PlatformWrapper parentDomain = new PlatformWrapper(m_FolderBrowsable);
            if (virtualFolder != null)
            {
                M.IBrowsable folderBrowsable = m_TestcaseUtility.GetApplicationTestFolder(m_FolderBrowsable);
                if (folderBrowsable == null)
                {
                    // With no application-test folder yet, the paste is run against the virtual
                    // folder's model parent, and the workflow is asked to create a core folder of
                    // the given type.
                    parentDomain = new PlatformWrapper(virtualFolder.ModelParent);
                    testsuiteInfo.Data.Add("CreateCoreFolder", "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder");
                }
                else
                {
                    // An existing application-test folder becomes the parent, so the empty
                    // CreateCoreFolder value asks for no folder to be created.
                    parentDomain = new PlatformWrapper(folderBrowsable);
                    testsuiteInfo.Data.Add("CreateCoreFolder", string.Empty);
                }
            }
            else
            {
                testsuiteInfo.Data.Add("CreateCoreFolder", string.Empty);
            }
            Base.BL.Workflow.Internal.IWorkflow workFlow = workFlowManagerInstance.GetWorkflow("Common.Paste");
            Base.BL.Workflow.Internal.IWorkflowResult result = workFlow.Execute(parentDomain, new List<TestsuiteInformation> { testsuiteInfo }, false);
            // The cast throws InvalidCastException if the workflow returns anything other than a
            // List<ITestcaseDO>; a null Result is returned as null.
            return (List<ITestcaseDO>)result.Result;
        }
        /// <summary>
        /// Update test case from copied test case data.
        /// </summary>
        /// <param name="testcase">test case browsable</param>
        internal void UpdateTestcaseWorkflow(H.Browsing.IBrowsable testcase)
        {
            if (testcase == null)
            {
                throw new ArgumentNullException("testcase");
            }
            Base.BL.Workflow.Internal.IWorkflowManager workFlowManagerInstance = m_Session.WorkflowManager;
            TestsuiteInformation testsuiteInfo = new TestsuiteInformation
            {
                Id = string.Empty,
                Data = new Dictionary<string, Object>() { { "CoreObjectData", testcase }, { "Name", testcase.GetService<H.DataBinding.IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString() } },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_CopyTestcase",
                    ResourceAssembly = typeof(Resource.Pnv).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resource.Pnv).FullName,
                    SupportedValues = new Object[] { }
                },
                CommandId = "Testsuite.Update"
            };
            
            Base.BL.Workflow.Internal.IWorkflow workFlow = workFlowManagerInstance.GetWorkflow("TestSuite.ApplicationTest.UpdateTestcaseFromCopiedObject");
            // Unlike the paste, the update always runs against the application-test folder found
            // under the parent, with no virtual-folder fallback; the workflow result is not
            // inspected.
            Base.BL.Workflow.Internal.IWorkflowResult result = workFlow.Execute(new PlatformWrapper(m_TestcaseUtility.GetApplicationTestFolder(m_FolderBrowsable)), new List<TestsuiteInformation> { testsuiteInfo }, false);
        }

        /// <summary>
        /// Checks the name uniqueness of the copied test cases
        /// </summary>
        /// <param name="copiedBrowsables"></param>
        internal List<Tuple<M.IBrowsable, bool>> CheckTestcaseNameUniqueness(List<M.IBrowsable> copiedBrowsables)
        {
            Base.BL.Workflow.Internal.IWorkflowManager workFlowManagerInstance = m_Session.WorkflowManager;
            List<string> processedTestcases = new List<string>();
            List<Tuple<M.IBrowsable, bool>> uniqueTestcases = new List<Tuple<M.IBrowsable, bool>>();
            foreach (M.IBrowsable copyBrowsable in copiedBrowsables)
            {
                // The name is read without null-conditional operators, so each copied browsable
                // must expose a property container with a Name property.
                string nameTestcaseName = copyBrowsable.GetService<H.DataBinding.IPropertyContainer>()["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString();
                //Allocating calling workflow.
                Base.BL.Workflow.Internal.IWorkflow workFlow = workFlowManagerInstance.GetWorkflow("Testsuite.TestcaseName.UniqueCheck");
                TestsuiteInformation testsuiteInfo = new TestsuiteInformation
                {
                    ParentId = string.Empty,
                    Id = string.Empty,
                    Data = new Dictionary<string, Object>() { { "Name", nameTestcaseName } },
                    UndoDescription = new UndoDescription
                    {
                        ResourceId = string.Empty,
                        ResourceAssembly = string.Empty,
                        TypeName = string.Empty,
                        SupportedValues = new Object[] { }
                    },
                    CommandId = string.Empty
                };
                // The per-name check counts as passed only when the unique-check workflow reports
                // Status.Sucess against the application-test folder.
                bool isOperationSuccess = workFlow.Execute(new PlatformWrapper(m_TestcaseUtility.GetApplicationTestFolder(m_FolderBrowsable)), new List<TestsuiteInformation> { testsuiteInfo }, false).Status == Status.Sucess;

                // Names are compared in lower case against those already accepted in this batch.
                // For copies named "Test1" and "test1" that both pass the workflow, the first is
                // marked true and the second false. Only accepted names are recorded.
                isOperationSuccess = (!processedTestcases.Contains(nameTestcaseName.ToLower()) && isOperationSuccess);
                if (isOperationSuccess)
                {
                    processedTestcases.Add(nameTestcaseName.ToLower());
                }
                // One tuple per input, in input order, pairing each browsable with its uniqueness
                // flag.
                uniqueTestcases.Add(new Tuple<M.IBrowsable, bool>(copyBrowsable, isOperationSuccess));
            }
            return uniqueTestcases;
        }
        #endregion
        #endregion
    }
}
