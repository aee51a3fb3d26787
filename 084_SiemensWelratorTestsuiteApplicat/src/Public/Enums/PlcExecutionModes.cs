namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public.Enums
{
  /// <summary>
  /// This enum is used to identify the PLC execution mode.
  /// </summary>
  public enum PlcExecutionModes
  {
    /// <summary>
    /// SingleStep mode
    /// </summary>
    SingleStep,

    /// <summary>
    /// TimespanSynchronized mode
    /// </summary>
    TimespanSynchronized
  }
}
