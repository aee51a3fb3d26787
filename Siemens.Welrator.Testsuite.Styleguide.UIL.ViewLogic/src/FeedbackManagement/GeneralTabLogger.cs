/*
 * Writes Styleguide feedback messages through the default context of the injected feedback
 * service, each one under the "FeedbackStyleguide" category with the AppandCountAndMerge display
 * strategy. InitializeGeneralTabLogging logs a top-level "Styleguide" cell and keeps it as the
 * root, and LogAbortInformation then places its abort message under that root. Initialization
 * therefore has to come first; before it, the abort message is logged with a null parent cell, the
 * same way the root itself is logged.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Styleguide.Common;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement
{
    /// <summary>
    /// Defines a General tab logger
    /// </summary>
#pragma warning disable 1591
    internal class GeneralTabLogger : IGeneralTabLogger
    {
        private readonly IFeedbackService m_FeedbackService;
        /// <summary>
        /// Null until InitializeGeneralTabLogging runs, and replaced each time it runs.
        /// </summary>
        private IMessageCell m_RootMessageCell;

        public GeneralTabLogger(IFeedbackService feedbackService)
        {
            if (feedbackService == null)
            {
                throw new ArgumentNullException(nameof(feedbackService));
            }
            m_FeedbackService = feedbackService;
        }

        public void LogAbortInformation()
        {
            // Passes no location navigator and no attributes; an empty string is the single
            // message parameter.
            Log(m_RootMessageCell, "FileImportAborted", null, null, string.Empty);
        }

        public IMessageCell Log(IMessageCell parentCell, string messageId, ILocationNavigator locationNavigator, string[] attributes, params object[] messageCellParams)
        {
            // Returns the created cell so callers can pass it back as parentCell and nest further
            // messages under it.
            return m_FeedbackService.DefaultContext.Log(
                "FeedbackStyleguide",
                messageId,
                DisplayStrategy.AppandCountAndMerge,
                new MessageCellParameters(locationNavigator, string.Empty, false, messageCellParams),
                attributes,
                parentCell);
        }

        public IMessageCell InitializeGeneralTabLogging(ILocationNavigator locationNavigator)
        {
            return m_RootMessageCell = m_FeedbackService.DefaultContext.Log(
                "FeedbackStyleguide",
                "Styleguide",
                DisplayStrategy.AppandCountAndMerge,
                new MessageCellParameters(locationNavigator, string.Empty, false, string.Empty),
                null,
                null);
        }

#pragma warning restore 1591
    }

}
