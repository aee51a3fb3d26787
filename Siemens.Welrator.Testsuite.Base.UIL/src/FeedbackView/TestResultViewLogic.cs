/*
 * Connects a feedback view to a feedback context that is created on demand and cleared when the
 * project closes. SetView casts the view to IFeedbackView and, between BeginInit and EndInit,
 * binds the context, the browser id and an empty summary. FeedbackContext gets the context from
 * the feedback service loaded through WorkingContext, so Attach must run before the first SetView.
 * PostAttach subscribes to ProjectClosed and PreDetach unsubscribes. On close, the summary is
 * emptied and the active message list is reset.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.Undo;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;

namespace Siemens.Welrator.Testsuite.Base.UIL.FeedbackView
{
    /// <summary>
    /// This the DLC form the TestResult view.
    /// </summary>
    internal class TestResultViewLogic : IDlc, ITestResultViewLogic, IViewDomainLogic, IServiceProvider, IViewUndoSupport
    {
        /// <summary>
        /// Cached context, created on the first FeedbackContext read and dropped when SetView
        /// receives null, so the next read creates a new one.
        /// </summary>
        private IFeedbackContext m_FeedbackContext;
        private IFeedbackView m_FeedbackView;
        private IView m_View;
        private const string c_TestResultContext = "TestResultFeedbackContext";

        #region IViewDomainLogic Members

        public void SetView(IView view)
        {
            // A null view only resets the cached context; the stored view references stay as they
            // were.
            if (view == null)
            {
                m_FeedbackContext = null;
                return;
            }

            m_View = view;
            // The cast throws InvalidCastException when the view does not implement IFeedbackView.
            m_FeedbackView = (IFeedbackView)view;
            // The finally block makes EndInit follow BeginInit even when one of the setters
            // throws.
            try
            {
                m_FeedbackView.BeginInit();
                // Reading FeedbackContext here creates the context on the first SetView, which
                // needs WorkingContext from Attach.
                m_FeedbackView.FeedbackContext = FeedbackContext;
                m_FeedbackView.GenericBrowserId = "TestResultOutputView";
                m_FeedbackView.SummaryText = string.Empty;
            }
            finally
            {
                m_FeedbackView.EndInit();
            }
        }

        public void SetPayload(object payload)
        {
        }

        public IFeedbackContext FeedbackContext
        {
            get
            {
                if (m_FeedbackContext != null)
                {
                    return m_FeedbackContext;
                }

                var feedbackService = (IFeedbackService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
                // The assignment caches the new context and returns it in one step.
                return m_FeedbackContext = feedbackService.CreateFeedbackContext(c_TestResultContext);
            }
        }

        public MultiLanguageString SummaryText
        {
            get
            {
                // Returns null until a view has been set.
                return m_FeedbackView?.SummaryText;
            }
            set
            {
                // Before a view is set, the value is discarded rather than stored for later.
                if (null == m_FeedbackView)
                {
                    return;
                }

                m_FeedbackView.SummaryText = value;
                // summary text will not be shown automatically without refresh
                ((IFrame)m_FeedbackView.ViewFrame).FrameControl.Refresh();
            }
        }

        public void Activate(bool shouldSetFocus)
        {
            // Does nothing if no view has been set yet.
            m_View?.ViewFrame.Activate(shouldSetFocus);
        }

        #endregion IViewDomainLogic Members

        #region IDlc Support

        public PreDetachResults CanUnload => PreDetachResults.ResultOk;

        public string ClassName => GetType().FullName;

        public IWorkingContext WorkingContext { get; private set; }

        /// <summary>
        /// Only stores the context and always succeeds.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return (true);
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            // The clone starts with no view or context; only the working context is given to it.
            var currentInstance = new TestResultViewLogic();
            currentInstance.Attach(workingContext);
            return currentInstance;
        }

        public void Detach()
        {
        }

        public void PostAttach()
        {
            var primaryProjectManager = WorkingContext.DlcResolver.Get<IPrimaryProjectManager>();
            if (primaryProjectManager != null)
            {
                // PreDetach removes this handler so the project manager no longer calls into a
                // detached instance.
                primaryProjectManager.ProjectClosed += ClearTestResultOutputView;
            }
        }

        public void PreDetach()
        {
            var primaryProjectManager = WorkingContext.DlcResolver.Get<IPrimaryProjectManager>();
            if (primaryProjectManager != null)
            {
                primaryProjectManager.ProjectClosed -= ClearTestResultOutputView;
            }
        }

        #endregion IDlc Support

        #region IServiceProvider Support

        object IServiceProvider.GetService(Type serviceType)
        {
            // Only undo display requests are forwarded to the view frame; every other service type
            // returns null.
            if (serviceType == typeof(IUndoDisplayContext))
            {
                return m_View?.ViewFrame.GetService(serviceType);
            }
            return null;
        }

        #endregion IServiceProvider Support

        #region Private Methods

        private void ClearTestResultOutputView(object sender, EventArgs e)
        {
            // Going through the SummaryText setter triggers the frame refresh and is skipped when
            // there is no view.
            SummaryText = new MultiLanguageString(string.Empty);
            // Only a context that already exists is reset; a close never creates one.
            m_FeedbackContext?.InitActiveMessageList();
        }

        #endregion Private Methods

        public MultiLanguageString GetContextName()
        {
            return new MultiLanguageString(string.Empty);
        }
    }
}
