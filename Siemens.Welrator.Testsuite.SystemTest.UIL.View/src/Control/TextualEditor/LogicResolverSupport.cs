/*
 * Supplies the test logic object for a browsable in one of two ways. It either looks the object up
 * in the session of the browsable's working context, or it builds a view control that creates and
 * loads it. Views built this way are kept per domain-object id so that DisposeViews can dispose
 * them later; until then they stay alive. Cloning returns the same instance, so every clone shares
 * that registry.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor
{
    internal class LogicResolverSupport : BaseDlc, ILogicResolver
    {
        #region private datamembers
        /// <summary>
        /// Maps each domain-object id to the view built for it by GetLogicInstancesByCreatingView;
        /// entries are removed only by DisposeViews.
        /// </summary>
        private IDictionary<string, ViewControl> m_ViewsCreatedForIplLogic = new Dictionary<string, ViewControl>();
        #endregion private datamembers

        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        #region ILogicResolver Members
        /// <inheritdoc/>
        public IPLLogic GetLogicInstancesIfExistsInSession(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }
            string id = browsable.GetService<IDomainObject>().Id;

            IWorkingContext workingContext = browsable.GetService<IWorkingContext>();

            ISessionInformation sessionInstance = SessionManager.GetSessionMangerInstance.GetSessionInstance(workingContext);

            // Returns null, not an exception, when the session holds no logic under this id.
            if (!sessionInstance.LogicInstances.ContainsKey(id))
            {
                return null;
            }

            return sessionInstance.LogicInstances[id];
        }

        /// <inheritdoc/>
        public IPLLogic GetLogicInstancesByCreatingView(IBrowsable browsable, IFeedbackContext testResultfeedbackContext, ISemanticDataProvider targetDataProvider)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            if (testResultfeedbackContext == null)
            {
                throw new ArgumentNullException("testResultfeedbackContext");
            }

            if (targetDataProvider == null)
            {
                throw new ArgumentNullException("targetDataProvider");
            }

            // The view is attached, post-attached, has its logic created and then has its content
            // initialized in ReadOutput context with the given feedback context. TestLogic is read
            // only after all four steps.
            ViewControl viewControl = new ViewControl(browsable, targetDataProvider);
            viewControl.Attach(browsable.GetService<IWorkingContext>());
            viewControl.PostAttach();
            viewControl.CreateLogic();
            viewControl.InitializeEditorContent(PublishContext.ReadOutput, null, false, testResultfeedbackContext);

            string id = browsable.GetService<IDomainObject>().Id;
            // Dictionary.Add throws ArgumentException if a view for this id is still registered,
            // so DisposeViews must remove it before another view is built for the same browsable.
            m_ViewsCreatedForIplLogic.Add(id, viewControl);

            return viewControl.TestLogic;
        }

        /// <inheritdoc/>
        public void DisposeViews(IEnumerable<string> browsableIds)
        {
            if (browsableIds == null)
            {
                throw new ArgumentNullException("browsableIds");
            }

            foreach (string browsableId in browsableIds)
            {
                // Ids with no registered view are skipped. The entry is removed before Dispose
                // runs, so it is gone even if Dispose throws.
                if (m_ViewsCreatedForIplLogic.ContainsKey(browsableId))
                {
                    ViewControl viewControl = m_ViewsCreatedForIplLogic[browsableId];

                    m_ViewsCreatedForIplLogic.Remove(browsableId);
                    viewControl.Dispose();
                }
            }
        }
        #endregion
    }
}
