using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.Base.UIL.FeedbackView
{
  /// <summary>
  /// View logic of the test result view. It exposes the feedback context and the summary text and
  /// can bring the view forward.
  /// </summary>
  public interface ITestResultViewLogic
  {
    /// <summary>
    /// Gets the feedback context.
    /// </summary>
    IFeedbackContext FeedbackContext { get; }

    /// <summary>
    /// Gets or sets the summary text.
    /// </summary>
    MultiLanguageString SummaryText { get; set; }

    /// <summary>
    /// Activates this instance.
    /// </summary>
    /// <param name="shouldSetFocus">The should set focus.</param>
    void Activate(bool shouldSetFocus);
  }
}
