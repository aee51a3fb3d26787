using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.Syntax
{
    /// <summary>
    /// interface for syntax view
    /// </summary>
    interface ISyntaxView
    {
        /// <summary>
        /// Gets the feedback context.
        /// </summary>
        IFeedbackContext FeedbackContext { get; }

        /// <summary>
        /// Gets the summary fext.
        /// </summary>
        MultiLanguageString SummaryText { get; }

        /// <summary>
        /// Activate the syntax.
        /// </summary>
        /// <param name="shouldSetFocus">Activate the syntax.</param>
        void Activate(bool shouldSetFocus);

        /// <summary>
        /// Sets the summary text.
        /// </summary>
        /// <param name="summaryText">Summary Text.</param>
        void SetSummaryText(MultiLanguageString summaryText);
    }
}
