/*
 * Gets a session's feedback context from the syntax service and turns on adding its messages to
 * the message list. The constructor reads the property once, so the service is loaded and the flag
 * set before the handler is used; later reads return the cached context.
 */
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.ProjectManager;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using System;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.SyntaxTab
{
    internal class SyntaxTabHandler
    {
        private IFeedbackContext m_FeedbackContext;
        private readonly ISessionInformation m_Session;

        internal SyntaxTabHandler(ISessionInformation session)
        {
            // The null check must come before the next line, because the getter reads m_Session.
            this.m_Session = session ?? throw new ArgumentNullException("session");
            FeedbackContext.InitActiveMessageList();
        }

        internal IFeedbackContext FeedbackContext
        {
            get
            {
                if (m_FeedbackContext != null)
                {
                    return m_FeedbackContext;
                }

                // The view working context is used if it is set, otherwise the provider's. The
                // loaded object must implement ISyntaxView, or the cast throws
                // InvalidCastException.
                ISyntaxView syntax = (ISyntaxView)(this.m_Session.ViewWorkingContext ?? this.m_Session.WorkingContextProvider.WorkingContext).DlcManager.Load("Testsuite.SystemTest.SyntaxService");
                m_FeedbackContext = syntax.FeedbackContext;
                // This runs only on the first load; a cached context is returned without setting
                // the flag again.
                m_FeedbackContext.SetShallAddToMessageList(true);

                return m_FeedbackContext;
            }
        }
    }
}
