using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.Base.UIL.Internal
{
  /// <summary>
  /// Logs resource-based messages for the test suite. It exposes error and warning counts alongside
  /// the feedback context. Messages can nest under a parent cell.
  /// </summary>
  public interface ITestsuiteFeedbackProvider
  {
    /// <summary>
    /// Gets the feedback context.
    /// </summary>
    IFeedbackContext FeedbackContext { get; }

    /// <summary>
    /// Gets the number of errors.
    /// </summary>
    int ErrorCount { get; }

    /// <summary>
    /// Gets the number of warnings.
    /// </summary>
    int WarningCount { get; }

    /// <summary>
    /// Sets the summary text.
    /// </summary>
    void SetSummeryText(MultilingualText summeryText);

    /// <summary>
    /// Creates the message or reuses the log item based on the configuration and logs in the log window.
    /// </summary>
    /// <param name="resourceId">The resource id .</param>
    /// <param name="navigator">The navigator.</param>
    /// <param name="parentCell">The parent cell.</param>
    /// <param name="arguments">The arguments.</param>
    /// <returns>Created messageCell</returns>
    IMessageCell LogMessage(string resourceId, ILocationNavigator navigator, IMessageCell parentCell,
                            params object[] arguments);

    /// <summary>
    /// Clears the data.
    /// </summary>
    void ClearData();
  }
}
