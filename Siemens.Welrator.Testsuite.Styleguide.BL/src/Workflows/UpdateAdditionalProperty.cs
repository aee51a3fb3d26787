using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    /// <summary>
    /// Workflow Class for Updating Selected Additional Property
    /// </summary>
    internal class UpdateAdditionalProperty : IWorkflow
    {
        #region Private Member

        /// <summary>
        /// Manager to manage DB Operations
        /// </summary>
        private readonly IDataAccessManager m_DalManager;

        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateAdditionalProperty"/> class.
        /// </summary>
        /// <param name="dalManager">The dal manager.</param>
        internal UpdateAdditionalProperty(IDataAccessManager dalManager)
        {
            // dalManager is not checked here, so a null one fails with NullReferenceException on
            // the first Execute.
            m_DalManager = dalManager;
        }
        #endregion

        #region Override IWorkflow Methods
        /// <summary>
        /// Executes the specified platform wrapper.
        /// </summary>
        /// <param name="platformWrapper">It holds PlatformObject/TiaPortalModel
        /// PlatformObject - Can accept any platform object.
        /// TiaPortalModel - Should be of type ITiaPortalModel</param>
        /// <param name="informationList">The information list.</param>
        /// <param name="isInteractive">if set to <c>true</c> [is interactive].</param>
        /// <returns></returns>
        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // Skipping the null check of platformWrapper data as this rule does require any specific information from platfrom or outside platform.
            object result = m_DalManager.Execute(platformWrapper, StyleguideOperation.UpdateAdditionalProperty, informationList);

            // The DAL result is unboxed as bool: a non-bool result throws InvalidCastException and
            // null throws NullReferenceException. informationList and platformWrapper go to the
            // DAL unchecked. Result stays null, so callers read only Status.
            IWorkflowResult workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = ((bool)result) ? Status.Success : Status.Failure
            };

            return workflowResult;
        }

        #endregion
    }
}
