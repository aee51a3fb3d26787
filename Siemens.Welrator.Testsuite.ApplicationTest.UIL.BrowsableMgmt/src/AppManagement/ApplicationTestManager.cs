using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session;

[assembly: CLSCompliant(true)]
[assembly: InternalsVisibleTo("Siemens.Welrator.Testsuite.ApplicationTest.UIL.Editors")]
[assembly: InternalsVisibleTo("Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt")]
[assembly: InternalsVisibleTo("Siemens.Welrator.Testsuite.ApplicationTest.Browsable.UnitTest")]
[assembly: InternalsVisibleTo("Siemens.Welrator.Testsuite.ApplicationTest.Editors.UnitTest")]
[assembly: InternalsVisibleTo("Siemens.Welrator.Testsuite.ApplicationTest.TestUtils.Editor")]
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement
{
    /// <summary> Global class which has the information of all the instances of ApplicationTest at any instance.
    /// Singleton pattern is used to have only one instance of the class.</summary>
    /// <remarks>
    /// Apart from the session information, Display settings is inculded. Display setting contains information of an editor
    /// to be displayed in IDE. There will be one editor for each testcase opened. So these display settings will be linked with
    /// corresponsing IDE rather than the testcase.
    /// Please refer the class named <see cref="DisplaySettings" />.
    /// </remarks>
    [CLSCompliant(false)]
    public sealed class ApplicationTestManager
    {
        #region private_member

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the single instance once, even when first
        /// accessed from several threads.
        /// </summary>
        private static readonly Lazy<ApplicationTestManager> m_Instance = new Lazy<ApplicationTestManager>(() => new ApplicationTestManager());

        /// <summary> Private variable that holds active session instances.</summary>
        private static Dictionary<IWorkingContext, ISessionInformation> ActiveInstance = new Dictionary<IWorkingContext, ISessionInformation>();

        /// <summary>
        /// Created on first access of DisplaySettings, then shared by every session of this
        /// manager.
        /// </summary>
        private DisplaySettings m_DisplaySettings;

        #endregion

        /// <summary> Initializes a new instance of the <see cref="ApplicationTestManager" /> class.</summary>
        private ApplicationTestManager()
        {
        }

        /// <summary> Gets the single instance of the ApplicationTestManager class that is marked as Application Scope.</summary>
        public static ApplicationTestManager GetSessionMangerInstance
        {
            get
            {
                return m_Instance.Value;
            }
        }

        /// <summary> When this function is first called, a new session will be created and will
        /// be returned. The subsequent calls will return the same instance of the
        /// session information. This behaviour is applicable for the given working context.</summary>
        /// <param name="workingContext"> The working context for a browsable instance. </param>
        /// <returns> The current session information. </returns>
        /// <exception cref="System.ArgumentNullException">
        ///  workingContext is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Invalid workingContext is passed.
        /// </exception>
        internal static ISessionInformation GetSessionInstance(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // A view context is replaced by its business-logic sibling, so both resolve to the
            // same session.
            if (workingContext.IsViewContext)
            {
                workingContext = workingContext.SiblingInBusinessLogicContext;
            }

            // Only contexts of the business-logic environment are accepted as keys.
            if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.Bl)
            {
                throw new ArgumentException("Invalid WorkingContext passed");
            }

            if (ActiveInstance.ContainsKey(workingContext))
            {
                return ActiveInstance[workingContext];
            }

            // A session is created on the first request for a context and kept until
            // RemoveInstance is called for it.
            var sessionInformation = new SessionInformation();
            ActiveInstance.Add(workingContext, sessionInformation);

            return sessionInformation;
        }

        /// <summary> Removes the session information associated with the browsable. This is required when the
        /// project is closing and as a project may have more than one scoped controllers,
        /// there will be more than one mapping of sessioninformation and browsable. So when
        /// one scoped controller is deleted, we must make sure that the session information
        /// is not removed completely.</summary>
        /// <param name="workingContext"> The working context. </param>
        /// <exception cref="System.ArgumentNullException">
        /// workingContext is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Invalid workingContext is passed.
        /// </exception>
        internal static void RemoveInstance(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.Bl)
            {
                throw new ArgumentException("Invalid WorkingContext passed");
            }

            if (workingContext.IsViewContext)
            {
                workingContext = workingContext.SiblingInBusinessLogicContext;
            }

            // Removing a context that has no session does nothing.
            if (ActiveInstance.ContainsKey(workingContext))
            {
                ActiveInstance.Remove(workingContext);
            }
        }

        /// <summary> Gets the Display Setting for this session instance. </summary>
        public DisplaySettings DisplaySettings
        {
            get
            {
                // Created on first get, and the same object is returned on every later get.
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
