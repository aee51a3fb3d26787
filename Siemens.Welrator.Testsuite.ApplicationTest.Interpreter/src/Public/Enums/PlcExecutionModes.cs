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
    TimespanSynchronized,

    // The names the execution logic reads the modes under: a run over cycles (with its condition, if any) sets
    // the run value, a run for a time executes the runtime profile.
    SetRunValue = SingleStep,
    ExecuteRuntimeProfile = TimespanSynchronized
  }
}
