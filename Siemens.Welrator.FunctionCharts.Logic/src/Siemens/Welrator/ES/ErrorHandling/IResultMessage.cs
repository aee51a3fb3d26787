/*
 * Describes one result message by service and code, with its text arguments, internal text and
 * source location.
 */
namespace Siemens.Welrator.ES.ErrorHandling
{
  /// <summary>A message describing the result of an operation.</summary>
  public interface IResultMessage
  {
    string ServiceId { get; }

    int Code { get; }

    /// <summary>
    /// Reports success separately from the numeric code.
    /// </summary>
    bool IsOK { get; }

    string[] TextArguments { get; }

    string InternalMessage { get; }

    string Category { get; }

    string LocationModuleName { get; }

    int LocationLineNumber { get; }

    string ContextInfo { get; }
  }
}
