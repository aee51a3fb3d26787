using System;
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
    /// Workflow Class for Updating Ruleset properties
    /// </summary>
    internal class UpdateRulesetProperties : IWorkflow
    {
        #region Private Members

        /// <summary>
        /// Manager Class for DB Operations
        /// </summary>
        private readonly IDataAccessManager m_DalManager;

        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateRulesetProperties"/> class.
        /// </summary>
        /// <param name="dalManager">The dal manager.</param>
        /// <exception cref="System.ArgumentNullException">dalManager</exception>
        internal UpdateRulesetProperties(IDataAccessManager dalManager)
        {
            // Unlike the other workflows here, a null manager is rejected at construction rather
            // than failing on the first Execute.
            if (dalManager == null)
            {
                throw new ArgumentNullException("dalManager");
            }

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
            bool result = (bool)m_DalManager.Execute(platformWrapper, StyleguideOperation.UpdateRulesetForPropertyInfo, informationList);

            // The DAL result was already unboxed to bool, so a non-bool value throws
            // InvalidCastException before this point and null throws NullReferenceException. Only
            // the status is reported, and Result stays null.
            IWorkflowResult workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (result) ? Status.Success : Status.Failure
            };

            return workflowResult;
        }
        #endregion
    }
}
