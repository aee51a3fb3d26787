using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.Base.UIL.Internal
{
  /// <summary>
  /// Only the error and warning counts, without logging.
  /// </summary>
  public interface ITestsuiteViolationProvider
  {
    /// <summary>
    /// Gets the number of errors.
    /// </summary>
    int ErrorCount { get; }

    /// <summary>
    /// Gets the number of warnings.
    /// </summary>
    int WarningCount { get; }

  }
}
