using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.SyntaxTab
{
    /// <summary>
    /// Interface for Syntax View  
    /// </summary>
    internal interface ISyntaxView
    {
        /// <summary>
        /// Returns the feedbackcontext for the interface
        /// </summary>
        IFeedbackContext FeedbackContext { get; }

        /// <summary>
        /// Returns the summary text for the interface
        /// </summary>
        MultiLanguageString SummaryText { get; }

        /// <summary>
        /// Activates Interface 
        /// </summary>
        /// <param name="shouldSetFocus">bool set to true</param>
        void Activate(bool shouldSetFocus);

        /// <summary>
        /// Sets the Summary Text for the interface
        /// </summary>
        /// <param name="summaryText">MultiLanguageString of the summary Text</param>
        void SetSummaryText(MultiLanguageString summaryText);
    }
}
