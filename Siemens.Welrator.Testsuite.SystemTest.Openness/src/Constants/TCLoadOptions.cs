namespace Siemens.Welrator.Testsuite.SystemTest.Openness.Constants
{
  /// <summary>
  /// The options that can be used when calling 'LoadFrom'.
  /// </summary>
  public enum TCLoadOptions
  {
    /// <summary>
    /// No option is applied.
    /// </summary>
    None = 0x00000000,

    /// <summary>
    /// Import with ignore invalid object.
    /// </summary>
    IgnoreInvalidObject = 0x00000001
  }
}
