using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using System;
using System.ComponentModel;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.Syntax
{
    /// <summary>
    /// Represents the Syntax messages at GUI.
    /// </summary>
    internal class SyntaxView : BaseDlc, ISyntaxView, IViewDomainLogic
    {
        /// <summary>
        /// Reference to Feedback context.
        /// </summary>
        private IFeedbackContext m_SyntaxContext;

        /// <summary>
        /// Reference to IView.
        /// </summary>
        private IView m_SyntaxView;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SyntaxView() { }

        /// <inheritdoc />
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // Cloning returns this same instance, so every working context shares one feedback
            // context and view.
            return this;
        }

        /// <inheritdoc />
        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        #region ISyntaxView

        /// <summary>
        /// Property to get the syntax context.
        /// </summary>
        public IFeedbackContext FeedbackContext
        {
            get
            {
                if (m_SyntaxContext != null)
                {
                    return m_SyntaxContext;
                }
                // The feedback context is created once on first access and then reused until
                // SetView(null) clears it.
                IFeedbackService feedbackService = (IFeedbackService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
                m_SyntaxContext = feedbackService.CreateFeedbackContext("Testsuite.ApplicationTest.SyntaxService");
                return m_SyntaxContext;
            }
        }

        /// <summary>
        /// Property indicating syntax tab summary text.
        /// </summary>
        public MultiLanguageString SummaryText { get; private set; }

        /// <summary>
        /// Activation of syntax tab.
        /// </summary>
        /// <param name="shouldSetFocus">Indicates focus.</param>
        public void Activate(bool shouldSetFocus)
        {
            // Before SetView has stored a view, activation does nothing.
            m_SyntaxView?.ViewFrame?.Activate(shouldSetFocus);
        }

        /// <summary>
        /// Set the summary text for the feedback view.
        /// </summary>
        /// <param name="summaryText">Summary text as string.</param>
        public void SetSummaryText(MultiLanguageString summaryText)
        {
            if (summaryText == null)
            {
                throw new ArgumentNullException(nameof(summaryText));
            }
            SummaryText = summaryText;
        }

        /// <summary>
        /// Set the view for the SyntaxView Dlc.
        /// </summary>
        /// <param name="view">Reference to IView.</param>
        public void SetView(IView view)
        {
            if (view == null)
            {
                // A null view only clears the context, so the next access to FeedbackContext
                // creates a new one.
                m_SyntaxContext = null;
                return;
            }
            IFeedbackView feedbackView = (IFeedbackView)view;
            // BeginInit and EndInit bracket the property assignments. EndInit runs in finally, so
            // it is reached even when an assignment throws.
            try
            {
                ((ISupportInitialize)feedbackView).BeginInit();
                // The getter creates the context if needed. This is the same context
                // SyntaxTabHandler writes messages to through ISyntaxView.
                feedbackView.FeedbackContext = FeedbackContext;
                feedbackView.GenericBrowserId = "SyntaxView";
                feedbackView.SummaryText = string.Empty;
            }
            finally
            {
                ((ISupportInitialize)feedbackView).EndInit();
                // The view is stored only after EndInit has run.
                m_SyntaxView = view;
            }
        }

        /// <summary>
        /// Sets the payload; the syntax view does not use it.
        /// </summary>
        /// <param name="payload">The payload.</param>
        public void SetPayload(object payload)
        {

        }

        #endregion
    }
}
