using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    /// <summary>
    /// Workflow Class for Creating Additional Properties
    /// </summary>
    internal class CreateAdditionalProperty : IWorkflow
    {
        #region Private Member

        /// <summary>
        /// queries
        /// </summary>
        private readonly IDataAccessManager m_DalManager;

        /// <summary>
        /// The do manager
        /// </summary>
        private readonly IDomainObjectManager m_DomainManager;
        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateAdditionalProperty"/> class.
        /// </summary>
        /// <param name="dalManager">The dal manager.</param>
        /// <param name="doManager">The do manager.</param>
        public CreateAdditionalProperty(IDataAccessManager dalManager, IDomainObjectManager doManager)
        {
            m_DalManager = dalManager;
            m_DomainManager = doManager;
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
        /// <exception cref="System.ArgumentNullException">informationList</exception>
        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // Skipping the null check of platformWrapper data as this rule does require any specific information from platfrom or outside platform.

            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            List<IAdditionalPropertyDO> additionalProperties = new List<IAdditionalPropertyDO>();
            List<IAdditionalPropertyDA> additionalProps = new List<IAdditionalPropertyDA>();
            // The DAL result must be a List<IAdditionalPropertyDA>. Any other type, or null,
            // becomes null under 'as', and AddRange then throws ArgumentNullException.
            additionalProps.AddRange(m_DalManager.Execute(platformWrapper, StyleguideOperation.CreateAdditionalProperty, informationList) as List<IAdditionalPropertyDA>);

            foreach (IAdditionalPropertyDA additionalProp in additionalProps)
            {
                // Anything that is not an IAdditionalPropertyDO becomes null here and is removed
                // below.
                additionalProperties.Add(m_DomainManager.Create(additionalProp) as IAdditionalPropertyDO);
            }

            additionalProperties.RemoveAll(x => x == null);

            // Success needs one domain object per information entry. A dropped conversion or a
            // short DAL result marks failure, yet the surviving objects are still returned.
            // Example: 3 entries and 2 objects give CompletedWithFailure with 2 results.
            IWorkflowResult result = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = additionalProperties,
                Status = (additionalProperties.Count == informationList.Count) ? Status.Success : Status.Failure
            };

            return result;
        }
        #endregion
    }
}
