namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement
{
   using System;
   using Base.UIL.Internal;
   using global::Siemens.Automation.Basics;
   using global::Siemens.Automation.CommonServices;
   using global::Siemens.Automation.CommonServices.Common;
   using global::Siemens.Welrator.Testsuite.Base.UIL.FeedbackView;

   /// <summary>
   /// Provides methods to create messages within the feedback preview window and 
   /// navigate to the source
   /// </summary>
   internal class RulesetFeedbackProvider : ITestsuiteFeedbackProvider ,ITestsuiteViolationProvider
   {
      #region Constructor & Destructor

      /// <summary>
      /// Initializes a new instance of the <see cref="RulesetFeedbackProvider" /> class.
      /// </summary>
      /// <param name="workingContext">Working context of the current UIL object.</param>
      public RulesetFeedbackProvider(IWorkingContext workingContext)
      {
         // Each instance owns its own view logic and feedback context; nothing is shared between
         // instances.
         m_WorkingContext = workingContext;

         // DLC-Manager
         if (m_TestResultViewLogic == null)
         {
            // The view is loaded by name, and the as-cast gives null if it does not implement
            // ITestResultViewLogic. The calls below all need a non-null result.
            m_TestResultViewLogic = m_WorkingContext.DlcManager.Load("Testsuite.TestResultView") as ITestResultViewLogic;
         }

         // Activating before initializing means the view exists when FeedbackContext first reads
         // its feedback context. The view opens without taking focus.
         ActivateTestResultOutputView();
         // This is the first access to FeedbackContext, so it also fetches and caches the context.
         InitializeTestResultFeedbackService();

         // Reset summery text
         m_TestResultViewLogic.SummaryText = new MultiLanguageString("");
      }

      #endregion
      #region Properties

      /// <summary>
      /// Access to the feedback context.
      /// </summary>
      public IFeedbackContext FeedbackContext
      {
         get
         {
            // The context is cached once obtained. While the view returns null, every access asks
            // again.
            if (m_FeedbackContext == null && m_TestResultViewLogic != null)
            {
               m_FeedbackContext = m_TestResultViewLogic.FeedbackContext;

               if (m_FeedbackContext != null)
               {
                  // Set only on first retrieval, so every message logged to this context is added
                  // to the message list.
                  m_FeedbackContext.SetShallAddToMessageList(true);
               }
            }

            return m_FeedbackContext;
         }
      }

      /// <summary>
      /// Sums ErrorCount over all cells of the active message list, for example cells with 2 and 3
      /// errors give 5. It is 0 when there is no context or list.
      /// </summary>
      public int ErrorCount
      {
         get
         {
            int errorCount = 0;
            IFeedbackContext feedbackContext = this.FeedbackContext;

            if (feedbackContext?.ActiveMessageList != null)
            {
               foreach (IMessageCell cell in feedbackContext.ActiveMessageList)
               {
                  errorCount += cell.ErrorCount;
               }
            }

            return errorCount;
         }
      }


      /// <summary>
      /// Same as ErrorCount, but it sums WarningCount per cell and is 0 without a context or list.
      /// </summary>
      public int WarningCount
      {
         get
         {
            int warningCount = 0;
            IFeedbackContext feedbackContext = this.FeedbackContext;

            if (feedbackContext?.ActiveMessageList != null)
            {
               foreach (IMessageCell cell in feedbackContext.ActiveMessageList)
               {
                  warningCount += cell.WarningCount;
               }
            }

            return warningCount;
         }
      }

      #endregion
      #region Methods
      /// <summary>
      /// Sets the specified summery text
      /// </summary>
      /// <param name="summeryText">The summery text.</param>
      /// <exception cref="System.ArgumentNullException">summeryText</exception>
      public void SetSummeryText(MultilingualText summeryText)
      {
         // Null is rejected, but an empty text is accepted and clears the summary, as the
         // constructor does.
         if (summeryText == null)
         {
            throw new ArgumentNullException("summeryText");
         }

         // Explicit conversion to the view's MultiLanguageString type.
         m_TestResultViewLogic.SummaryText = (MultiLanguageString)summeryText;
      }

      /// <summary>
      /// Logs/Adds the message. Not supported by this provider.
      /// </summary>
      /// <param name="resourceId">The resource id.</param>
      /// <param name="navigator">The location navigator.</param>
      /// <param name="parentCell">The message cell is the parent cell for which all feedback is to be created.</param>
      /// <param name="arguments">The arguments.</param>
      /// <returns>
      /// An IMessageCell.
      /// </returns>
      public IMessageCell LogMessage(string resourceId, ILocationNavigator navigator, IMessageCell parentCell, params object[] arguments)
      {
         // This provider only shows and counts results; it always throws when asked to log a
         // message.
         throw new NotSupportedException();
      }


      /// <summary>
      /// Clears the data.
      /// </summary>
      public void ClearData()
      {
         // Clearing starts a new active message list on the same cached context, so ErrorCount and
         // WarningCount count only later messages.
         InitializeTestResultFeedbackService();
      }

      /// <summary>
      /// Initialize test result feedback service
      /// </summary>
      private void InitializeTestResultFeedbackService()
      {
         this.FeedbackContext.InitActiveMessageList();
      }

      /// <summary>
      /// Activates the output window for messages with optional focusing
      /// </summary>
      private void ActivateTestResultOutputView()
      {
         // Activate with no focus after open
         m_TestResultViewLogic.Activate(false);
      }

      #endregion



      #region Fields

      /// <summary>
      /// Working context of this module.
      /// </summary>
      private IWorkingContext m_WorkingContext;

      /// <summary>
      /// Feedback context from the test result view.
      /// </summary>
      private IFeedbackContext m_FeedbackContext;

      /// <summary>
      /// Create instance of TestResultViewLogic adaapter for the UIL View and use it for all other view accesses
      /// </summary>
      private ITestResultViewLogic m_TestResultViewLogic;

      #endregion Fields
   }
}
