/*
 * Acts as the domain logic of the syntax tab view. On first use it creates a feedback context from
 * the common feedback service and caches it. SetView passes that context to the feedback view.
 * Cloning returns the same instance, so clones share the cached context and view reference.
 * SetView(null) drops the cached context, so the next read creates a new one.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ProjectManager;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using System;


namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.SyntaxTab
{
    internal class SyntaxView : BaseDlc, ISyntaxView, IViewDomainLogic, System.IServiceProvider
    {
        private IFeedbackContext m_SyntaxContext;
        private IView m_SyntaxView;

        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // Returning this instead of a copy keeps the cached feedback context and view shared
            // by every clone.
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        /// <summary>
        /// The view serves the interfaces it implements itself (ISyntaxView, IViewDomainLogic).
        /// </summary>
        public object GetService(Type serviceType)
        {
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }

        #region ISyntaxView Members

        public IFeedbackContext FeedbackContext
        {
            get
            {
                if (m_SyntaxContext != null)
                {
                    return m_SyntaxContext;
                }

                // Uses this object's own WorkingContext. The result is cached, so SetView and
                // callers such as SyntaxTabHandler get the same context.
                IFeedbackService service = (IFeedbackService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
                return m_SyntaxContext = service.CreateFeedbackContext("Testsuite.SystemTest.SyntaxService");
            }
        }

        public MultiLanguageString SummaryText { get; private set; }

        public void Activate(bool shouldSetFocus)
        {
            // Does nothing until SetView has stored a view, or when that view has no frame.
            m_SyntaxView?.ViewFrame?.Activate(shouldSetFocus);
        }

        public void SetSummaryText(MultiLanguageString summaryText)
        {
            if (summaryText == null)
            {
                throw new ArgumentNullException("summaryText");
            }

            // This only updates the property; it is not passed on to the view here.
            SummaryText = summaryText;
        }

        #endregion


        #region IViewDomainLogic Members

        public void SetView(IView view)
        {
            if (view == null)
            {
                // After this, the next FeedbackContext read creates a new context from the
                // feedback service.
                m_SyntaxContext = null;
                return;
            }

            // Throws InvalidCastException if the view is not an IFeedbackView.
            IFeedbackView xmlView = (IFeedbackView)view;
            try
            {
                // The properties are set between BeginInit and EndInit. The finally block makes
                // sure EndInit runs and the view is stored even if an assignment throws.
                xmlView.BeginInit();
                xmlView.FeedbackContext = FeedbackContext;
                xmlView.GenericBrowserId = "SyntaxView";
                xmlView.SummaryText = (MultiLanguageString)string.Empty;
            }
            finally
            {
                xmlView.EndInit();
                m_SyntaxView = view;
            }
        }

        public void SetPayload(object payload)
        {
        }

        #endregion
    }
}
