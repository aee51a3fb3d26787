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
    /// Workflow Class for Pasting Rules
    /// </summary>
    internal class PasteRule : IWorkflow
    {
        #region Private Member

        /// <summary>
        /// Manager Class for DB operations
        /// </summary>
        private readonly IDataAccessManager m_DalManager;

        /// <summary>
        /// Domain Manager class
        /// </summary>
        private readonly IDomainObjectManager m_DomainManager;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PasteRule"/> class.
        /// </summary>
        /// <param name="dalManager">The dal manager.</param>
        /// <param name="doManager">The do manager.</param>
        internal PasteRule(IDataAccessManager dalManager, IDomainObjectManager doManager)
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

            List<IRuleDO> rules = new List<IRuleDO>();

            // The DAL result must be a List<IRuleDA>. If 'as' yields null, the foreach throws
            // NullReferenceException.
            foreach (IRuleDA ruleDa in m_DalManager.Execute(platformWrapper, StyleguideOperation.PasteRule, informationList) as List<IRuleDA>)
            {
                // Anything that is not an IRuleDO becomes null and is removed below.
                rules.Add(m_DomainManager.Create(ruleDa) as IRuleDO);
            }

            rules.RemoveAll(x => x == null);

            // Success needs one rule per information entry. Fewer rules mark failure, while the
            // pasted rules are still returned. Example: 4 entries and 3 rules give
            // CompletedWithFailure with 3 results.
            IWorkflowResult result = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = rules,
                Status = (rules.Count == informationList.Count) ? Status.Success : Status.Failure
            };

            return result;
        }
        #endregion
    }
}
