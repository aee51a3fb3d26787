using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using System;
using static Siemens.Automation.Basics.Extensions.BasicsExtensions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.Syntax
{
    /// <summary>
    /// Provide capabilities to handle syntax messages in GUI.
    /// </summary>
    internal class SyntaxTabHandler
    {
        /// <summary>
        /// Reference to feedback context.
        /// </summary>
        private IFeedbackContext m_FeedbackContext;

        /// <summary>
        /// Reference to session.
        /// </summary>
        private readonly ISessionInformation m_Session;

        /// <summary>
        /// Provide capabilities to handle syntax messages in GUI.
        /// </summary>
        internal SyntaxTabHandler(ISessionInformation session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            m_Session = session;
            // Reading the property here resolves the feedback context at construction. This
            // requires either a view working context or a working context provider on the session
            // at that time.
            FeedbackContext.InitActiveMessageList();
        }

        /// <summary>
        /// Provide an IFeedbackContext to write syntax Messages.
        /// </summary>
        /// <value>FeedbackContext.</value>
        internal IFeedbackContext FeedbackContext
        {
            get
            {
                // The context is resolved once and then cached for the handler's lifetime.
                if (m_FeedbackContext != null)
                {
                    return m_FeedbackContext;
                }
                IWorkingContext workingcontext = m_Session.ViewWorkingContext;
                // Without a view working context, the handler falls back to the context from the
                // session's provider.
                if (workingcontext == null)
                {
                    workingcontext = m_Session.WorkingContextProvider.WorkingContext;
                }
                ISyntaxView syntaxView = (ISyntaxView)workingcontext.DlcManager.Load("Testsuite.ApplicationTest.SyntaxService");
                m_FeedbackContext = syntaxView.FeedbackContext;
                // Messages written through this context are also added to the message list.
                m_FeedbackContext.SetShallAddToMessageList(true);
                return m_FeedbackContext;
            }
        }
    }
}
