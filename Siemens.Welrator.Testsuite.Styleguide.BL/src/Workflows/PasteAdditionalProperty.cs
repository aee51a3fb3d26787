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
    /// Workflow Class for Pasting A additional Property
    /// </summary>
    internal class PasteAdditionalProperty : IWorkflow
    {
        #region Private Member

        /// <summary>
        /// Manager Class for DB Operations
        /// </summary>
        private readonly IDataAccessManager m_DalManager;

        /// <summary>
        /// Domain Manager
        /// </summary>
        private readonly IDomainObjectManager m_DomainManager;
        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PasteAdditionalProperty"/> class.
        /// </summary>
        /// <param name="dalManager">The dal manager.</param>
        /// <param name="domainManager">The do manager.</param>
        public PasteAdditionalProperty(IDataAccessManager dalManager, IDomainObjectManager domainManager)
        {
            m_DalManager = dalManager;
            m_DomainManager = domainManager;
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

            // The DAL result must be a List<IAdditionalPropertyDA>. If 'as' yields null, the
            // foreach throws NullReferenceException.
            foreach (IAdditionalPropertyDA additionalProp in m_DalManager.Execute(platformWrapper, StyleguideOperation.PasteAdditionalProperty, informationList) as List<IAdditionalPropertyDA>)
            {
                // Entries that are not IAdditionalPropertyDO become null and are removed below.
                additionalProperties.Add(m_DomainManager.Create(additionalProp) as IAdditionalPropertyDO);
            }

            additionalProperties.RemoveAll(x => x == null);

            // Status is always success here, even when entries were dropped. Unlike
            // CreateAdditionalProperty and PasteRule, no count is compared against
            // informationList, so callers cannot detect a partial paste from Status.
            IWorkflowResult result = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = additionalProperties,
                Status = Status.Success
            };

            return result;
        }
        #endregion
    }
}
