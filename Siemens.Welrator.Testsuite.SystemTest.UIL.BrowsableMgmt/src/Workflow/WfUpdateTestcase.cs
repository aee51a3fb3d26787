using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Workflow
{
    /// <summary>
    /// Runs the update and rename workflows for the one system testcase browsable fixed at
    /// construction.
    /// </summary>
    internal class WfUpdateTestcase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class WorkflowUpdateTestcase.
        /// </summary>
        /// <param name="session">Instance of the ISessionInformation interface to provide access to communication module session specific information.</param>
        /// <param name="systemTestcaseBrowsable">Instance of the browsable for testcase type in the project tree.</param>
        public WfUpdateTestcase(ISessionInformation session, IBrowsable systemTestcaseBrowsable)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (systemTestcaseBrowsable == null)
            {
                throw new ArgumentNullException("systemTestcaseBrowsable");
            }

            // Only the system testcase browsable type is accepted, matched by its exact type name.
            // Both workflows later read the data object and the parent from this browsable.
            if (systemTestcaseBrowsable.GetBrowsableType().TypeName != "SystemTest.Browsable.SystemTestcase")
            {
                throw new ArgumentException("systemTestcaseBrowsable is not of type Testcase");
            }

            m_Session = session;
            m_SystemTestcaseBrowsable = systemTestcaseBrowsable;
            // The data object is fetched once here, and its Id identifies the testcase in both
            // workflows.
            m_SystemTestcaseDO = systemTestcaseBrowsable.GetService<ISystemTestcaseDO>();
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Exceutes update metadata  operation work flow.
        /// </summary>
        /// <param name="adapterName">Property adapter name.</param>
        /// <param name="adapterValue">Property adapter value.</param>
        /// <returns>The result of the exceution.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case the specified argument is null.</exception>
        internal IWorkflowResult UpdateMetaData(string adapterName, object adapterValue)
        {
            if (string.IsNullOrEmpty(adapterName))
            {
                throw new ArgumentNullException("adapterName");
            }

            // A null value is rejected, so this method cannot set a property to null.
            if (null == adapterValue)
            {
                throw new ArgumentNullException("adapterValue");
            }

            IWorkflow workflow = m_Session.WorkflowManager.GetWorkflow("Testsuite.SystemTest.UpdateTestcase");

            // The workflow runs against the testcase's parent, so the browsable must offer a
            // ParentBrowsable service.
            PlatformWrapper platformWrapper = new PlatformWrapper(m_SystemTestcaseBrowsable.GetService<ParentBrowsable>().Parent);

            TestsuiteInformation testsuiteInformation;

            // The single data entry is keyed by adapterName, so that string alone selects which
            // property is updated.
            testsuiteInformation = new TestsuiteInformation
            {
                CommandId = "Testsuite.Update",
                Id = m_SystemTestcaseDO.Id,
                Data = new Dictionary<string, object> { { adapterName, adapterValue } },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "UndoRedo_PropertyModified",
                    ResourceAssembly = typeof(Common.StringResources.Editor).Assembly.ManifestModule.Name,
                    TypeName = typeof(Common.StringResources.Editor).FullName,
                    SupportedValues = new object[] { }
                }
            };

            return workflow.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInformation }, false);
        }

        /// <summary>
        /// Renames the testcase.
        /// </summary>
        /// <param name="renamedValue">The renamed value for testcase.</param>
        /// <returns>The result of the rename action result</returns>
        internal IWorkflowResult RenameTestcase(string renamedValue)
        {
            // Only null is rejected. An empty or blank name reaches the rename workflow unchanged.
            if (renamedValue == null)
            {
                throw new ArgumentNullException("renamedValue");
            }

            IWorkflowManager workflowManager = m_Session.WorkflowManager;

            // As in UpdateMetaData, the parent of the testcase is the context the workflow runs
            // in.
            PlatformWrapper platformWrapper = new PlatformWrapper(m_SystemTestcaseBrowsable.GetService<ParentBrowsable>().Parent);

            IWorkflow workflow = workflowManager.GetWorkflow("Application.Rename");

            // The workflow is the rename one, but the command is Testsuite.Update, with the new
            // value under Name. The undo text gets the current name, read before the workflow
            // runs, followed by the new name.
            var testsuiteInformation = new TestsuiteInformation
            {
                Id = m_SystemTestcaseDO.Id,
                Data = new Dictionary<string, object> { { "Name", renamedValue } },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_Update",
                    ResourceAssembly = typeof(Common.StringResources.Pnv).Assembly.ManifestModule.Name,
                    TypeName = typeof(Common.StringResources.Pnv).FullName,
                    SupportedValues = new object[] { m_SystemTestcaseDO.Name, renamedValue }
                },
                CommandId = "Testsuite.Update",

            };

            return workflow.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInformation }, false);
        }

        #endregion

        #region Declaration

        /// <summary>
        /// Readonly instance of module session interface to provide access to module session specific information.
        /// </summary>
        private readonly ISessionInformation m_Session;

        /// <summary>
        /// Readonly instance of IBrowsable interface that contains reference to testcase type object browsable.
        /// </summary>
        private readonly IBrowsable m_SystemTestcaseBrowsable;

        /// <summary>
        /// Readonly instance of ISystemTestcaseDO that refrences core objectdata service of corresponding type object given.
        /// </summary>
        private readonly ISystemTestcaseDO m_SystemTestcaseDO;

        #endregion
  }
}
