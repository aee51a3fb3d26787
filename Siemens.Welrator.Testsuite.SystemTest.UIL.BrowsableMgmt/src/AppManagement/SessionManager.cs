using System;
using Siemens.Automation.Basics;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement
{
    [System.CLSCompliant(false)]
    public sealed class SessionManager
    {
        #region Singleton Implementation
        /// <summary>
        /// Lazy's default mode creates the single instance once, even under concurrent first
        /// access.
        /// </summary>
        private static readonly Lazy<SessionManager> m_Instance = new Lazy<SessionManager>(() => new SessionManager());
        #endregion  Singleton Implementation

        /// <summary>
        /// Session Manager for System test
        /// </summary>
        private static Lazy<Dictionary<IWorkingContext, ISessionInformation>> m_activeInstanceCollection = new Lazy<Dictionary<IWorkingContext, ISessionInformation>>();

        #region Constructor
        private SessionManager()
        {

        }
        #endregion

        /// <summary>
        /// Get the single instance of the session manager
        /// </summary>
        public static SessionManager GetSessionMangerInstance
        {
            get
            {
                return m_Instance.Value;
            }
        }

        /// <summary>
        /// This method take a working conext as paramter. At the first call it create a new instance of the session and store the session
        /// refrence inside the active sessions dictionary each time a new session is created. In subsequent call current active session
        /// reference is retrieved 
        /// </summary>
        /// <param name="workingContext">reference to working context</param>
        /// <returns>reference to active Session Information Instance</returns>
        public ISessionInformation GetSessionInstance(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }
            // Any context outside the business-logic environment is rejected before lookup.
            if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.BusinessLogicContext)
            {
                throw new ArgumentException("Invalid WorkingContext passed");
            }

            //If view is passed, switch to BL context
            if (workingContext.IsViewContext)
            {
                // The key is always the business-logic sibling, so a view and its business-logic
                // context share one session.
                workingContext = workingContext.SiblingInBusinessLogicContext;
            }

            if (m_activeInstanceCollection.Value.ContainsKey(workingContext))
            {
                return m_activeInstanceCollection.Value[workingContext];
            }
            else
            {
                // A new session starts with no view context, provider or previous test case set.
                SessionInformation sessionInformation = new SessionInformation();

                m_activeInstanceCollection.Value.Add(workingContext, sessionInformation);

                return sessionInformation;
            }
        }

        /// <summary>
        /// Remove Session obeject from dictionary if exists
        /// </summary>
        /// <param name="workingContext">reference to working context</param>
        public void RemoveInstance(IWorkingContext workingContext)
        {
            // Same checks and key mapping as GetSessionInstance, so a context removes the session
            // it was given.
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }
            if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.BusinessLogicContext)
            {
                throw new ArgumentException("Invalid WorkingContext passed");
            }

            //If view is passed, switch to BL context
            if (workingContext.IsViewContext)
            {
                workingContext = workingContext.SiblingInBusinessLogicContext;
            }

            if (m_activeInstanceCollection.Value.ContainsKey(workingContext))
            {
                // Only drops the entry. The session is not disposed here, so disposing it is up to
                // the caller.
                m_activeInstanceCollection.Value.Remove(workingContext);
            }
        }

        DisplaySettings m_DisplaySettings;
        /// <summary>
        /// Setting for display of Auto completion dialog 
        /// </summary>
        public DisplaySettings DisplaySettings
        {
            get
            {
                // Created on first read. Since the manager is a singleton, this gives one
                // DisplaySettings per process.
                if (m_DisplaySettings == null)
                {
                    m_DisplaySettings = new DisplaySettings();
                    return m_DisplaySettings;
                }
                return m_DisplaySettings;
            }
        }
    }
}
