using System;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public
{
  /// <summary>
  /// This class is used to provide plc execution information.
  /// </summary>
  public class PlcExecuteEventArgs : EventArgs
  {
    #region Public Properties

    /// <summary>
    /// Property for plc execution mode value
    /// </summary>
    public PlcExecutionModes PlcExecutionMode { get; }

    /// <summary>
    /// Property for plc execution run count
    /// </summary>
    public string RunValue { get; }

    /// <summary>
    /// Property for conditional values
    /// </summary>
    public RunConditionalParams RunConditionalParams { get; private set; }

    /// <summary>
    /// Constructor for PlcExecuteEventArgs
    /// </summary>
    /// <param name="plcExecutionMode">Type of plc exection mode</param>
    /// <param name="runCount">Run count</param>
    /// <param name="conditionalParams">Conditional parameter set</param>
    public PlcExecuteEventArgs( PlcExecutionModes plcExecutionMode, string runCount, RunConditionalParams conditionalParams = null )
    {
      this.PlcExecutionMode = plcExecutionMode;
      // The run count is kept as the raw string with no check, so it may be null or not a number.
      this.RunValue = runCount;
      // Defaults to null when the caller omits it, so handlers must check before use.
      this.RunConditionalParams = conditionalParams;
    }
    #endregion
  }
}
