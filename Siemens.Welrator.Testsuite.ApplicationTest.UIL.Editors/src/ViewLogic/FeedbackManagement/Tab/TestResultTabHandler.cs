using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.UIL.FeedbackView;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement.Tab
{
    /// <summary>
    /// This class adapts the "Testsuite.TestResultView" view logic to ITestsuiteFeedbackProvider.
    /// The view is loaded lazily through the DLC manager.
    /// </summary>
    internal class TestResultTabHandler : ITestsuiteFeedbackProvider
    {
        /// <summary>
        /// the real test result tab
        /// </summary>
        private ITestResultViewLogic m_TestResultViewLogic = null;

        /// <summary>
        /// The feedback context
        /// </summary>
        private IFeedbackContext m_FeedbackContext = null;

        /// <summary>
        /// Flag indicates that whether this instance is disposed or not
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The working context instance
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;
        
        #region Instantiation ...
        internal TestResultTabHandler(IWorkingContext workingContext)
        {
            m_IsDisposed = false;

            m_WorkingContext = workingContext;
            // This order matters. Reading TestResultViewLogic loads the view, then reading
            // FeedbackContext creates and configures the context, and only then is the message
            // list cleared.
            TestResultViewLogic.Activate(false);
            FeedbackContext.InitActiveMessageList();
        }
        #endregion

        #region ITestsuiteFeedbackProvider-Methods ...
        /// <summary>
        /// number of total error (including syntax and actual error).
        /// </summary>
        public int ErrorCount
        {
            get
            {   // default: 0
                int errorCount = 0;
                IFeedbackContext feedbackContext = this.FeedbackContext;
                if (feedbackContext != null &&
                    feedbackContext.ActiveMessageList != null &&
                    feedbackContext.ActiveMessageList.Count != 0)
                {
                    // Only the first entry of the active message list supplies the count. A null
                    // context, a null list or an empty list gives 0.
                    errorCount = feedbackContext.ActiveMessageList[0].ErrorCount;
                }
                return errorCount;
            }
        } 
        
        /// <summary>
        /// number of total warning (including syntax and actual warning).
        /// </summary>
        public int WarningCount
        {
            get
            {   // default: 0
                int warningCount = 0;
                IFeedbackContext feedbackContext = this.FeedbackContext;
                if (feedbackContext != null &&
                    feedbackContext.ActiveMessageList != null &&
                    feedbackContext.ActiveMessageList.Count != 0)
                {
                    warningCount = feedbackContext.ActiveMessageList[0].WarningCount;
                }
                return warningCount;
            }
        } 
        
        /// <summary>
        /// Set the summary text.
        /// </summary>
        /// <param name="summeryText">summary text as multi-language text</param>
        /// <exception cref="System.ArgumentNullException">summeryText</exception>
        public void SetSummeryText(MultilingualText summeryText)
        {
            if (summeryText == null)
            {
                throw new ArgumentNullException("summeryText");
            }
            // The explicit conversion is needed because the view takes MultiLanguageString, not
            // MultilingualText.
            this.TestResultViewLogic.SummaryText = (MultiLanguageString)summeryText;
        } 
        
        /// <summary>
        /// Gets feedback context used to publish information on test result tab.
        /// </summary>
        /// <value>The feedback context.</value>
        public IFeedbackContext FeedbackContext
        {
            get
            {   // configure the real test result tab to be of a message cell list
                if (this.m_FeedbackContext != null)
                {   // if the feedback context has already been initialized, return it
                    return this.m_FeedbackContext;
                }
                // The context is fetched and set to add to the message list only on first access.
                // Later calls return the cached instance.
                this.m_FeedbackContext = this.TestResultViewLogic.FeedbackContext;
                this.m_FeedbackContext.SetShallAddToMessageList(true);
                return this.m_FeedbackContext;
            }
        } 
        
        /// <summary>
        /// Log message as message cell on user feedback tabs according to the display strategies.
        /// </summary>
        /// <param name="resourceId">The message resource id.</param>
        /// <param name="navigator">A navigator, which shall guide the user to an inspection object / to an
        ///                         editor (optional).</param>
        /// <param name="parentCell">the parent message cell of this new message cell</param>
        /// <param name="arguments">The message arguments, can also be a <c>MultilingualText</c>.</param>
        public IMessageCell LogMessage(string resourceId, ILocationNavigator navigator, IMessageCell parentCell,
                                       params object[] arguments)
        {
            // Every message uses an empty additional text. It is both added to the message list
            // and shown in the working view.
            return this.FeedbackContext.Log("Testsuite.ApplicationTest.FeedbackMessage",
                resourceId, DisplayStrategy.AddToMessageList | DisplayStrategy.VisualizeInWorkingView, 
                new MessageCellParameters(navigator, string.Empty, false, arguments), null, parentCell);
        }
        
        /// <summary>
        /// Clear data that is actively managed by Testsuite.
        /// </summary>
        public void ClearData()
        {
            this.FeedbackContext.InitActiveMessageList();
        }
        #endregion ITestsuiteFeedbackProvider-Methods
        
        #region Helper-Methods ...
        /// <summary>
        /// Gets the test result tab.
        /// </summary>
        private ITestResultViewLogic TestResultViewLogic
        {
            get
            {
                // `as` gives null if the loaded object is not an ITestResultViewLogic. A null
                // result is not cached, so the next access loads again.
                return this.m_TestResultViewLogic ?? (this.m_TestResultViewLogic = this.m_WorkingContext.DlcManager.Load(@"Testsuite.TestResultView") as ITestResultViewLogic);
            }
        }
        #endregion Helper-Methods
        
        #region IDisposable Methods...
        /// <summary>
        /// Dispose ITestsuiteFeedbackProvider state.
        /// </summary>
        internal void Dispose() 
        {
            // Calling Dispose more than once has no further effect.
            if (this.m_IsDisposed)
            {
                return;
            }
            
            // This reads the field rather than the property, so disposing never loads the view
            // just to clear it. The list is cleared only if a context was created.
            if (this.m_FeedbackContext != null)
            {
                this.m_FeedbackContext.InitActiveMessageList();
            }
            this.m_FeedbackContext = null;
            this.m_TestResultViewLogic = null;
            this.m_IsDisposed = true;
        } 
        #endregion
    }
}
