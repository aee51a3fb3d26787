using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Workflow
{
    /// <summary>
    /// This is a workflow class for paste testcase operations.
    /// </summary>
    internal class WfPasteTestcase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class PasteTestcase.
        /// </summary>
        /// <param name="session">Instance of Module Session.</param>
        /// <exception cref="System.ArgumentNullException">Thrown in case the specified argument is null.</exception>
        public WfPasteTestcase(ISessionInformation session)
        {
            // The session is required because every workflow in this class is looked up through
            // its WorkflowManager.
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            m_Session = session;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Exceutes paste operation work flow.
        /// </summary>
        /// <param name="copiedBrowsables">List of copied testcases.</param>
        /// <param name="parentBrowsable">Parent browsable of copied testcases.</param>
        /// <returns>The result of paste operation.</returns>
        /// <exception cref="ArgumentNullException">Thrown in case the specified argument is null.</exception>
        internal IWorkflowResult PasteTestcase(List<IBrowsable> copiedBrowsables, IBrowsable parentBrowsable)
        {
            // Both arguments are required. An empty list is accepted and still runs the workflow
            // with no entries.
            if (null == copiedBrowsables)
            {
                throw new ArgumentNullException("copiedBrowsables");
            }

            if (null == parentBrowsable)
            {
                throw new ArgumentNullException("parentBrowsable");
            }

            var testsuiteInformationList = new List<TestsuiteInformation>();

            // All copied items go to the shared paste workflow in a single Execute call, under the
            // same parent.
            IWorkflow workflow = m_Session.WorkflowManager.GetWorkflow("Common.Paste");

            foreach (var browsable in copiedBrowsables)
            {
                // Each entry has an empty Id and carries the browsable itself under
                // CoreObjectData. Its Name comes from the Name core attribute; with no property
                // container or no such property, Name is stored as null. A present property whose
                // PropertyValue is null throws here.
                testsuiteInformationList.Add(new TestsuiteInformation
                {
                    Id = string.Empty,
                    Data = new Dictionary<string, object>()
                     {
                        { "CoreObjectData", browsable },
                        { "Name", browsable.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString() },
                     },
                    UndoDescription =
                    new UndoDescription()
                    {
                        ResourceId = "Undo_CopyTestcase",
                        ResourceAssembly = typeof(Common.StringResources.Pnv).Assembly.ManifestModule.Name,
                        TypeName = typeof(Common.StringResources.Pnv).FullName,
                        SupportedValues = new object[] { }
                    },
                    CommandId = "Testsuite.Paste",
                });
            }

            // The workflow runs against the wrapped parent browsable, which is the paste target.
            return workflow.Execute(new PlatformWrapper(parentBrowsable), testsuiteInformationList, false);
        }

        #endregion

        #region Declaration

        /// <summary>
        /// Readonly instance of module session interface to provide access to module session specific information.
        /// </summary>
        private readonly ISessionInformation m_Session;

        #endregion
    }
}
