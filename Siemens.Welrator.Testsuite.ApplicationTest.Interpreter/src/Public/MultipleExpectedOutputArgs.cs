namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public
{
  using System;
  using Siemens.Welrator.Testsuite.Common.Resources.DataType;
  using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;

  /// <summary>
  /// This class is used to provide information about read values from the PLC, for assert processing with multiple values.
  /// </summary>
  public class MultipleExpectedOutputArgs : PlcMemberInformationOutputArgs
  {
    #region Public Properties

    /// <summary>
    /// Property for minimum expected plc member value
    /// </summary>
    public string PlcMemberMinimumExpectedValue { get; }

    /// <summary>
    /// Property for maximum expected plc member value
    /// </summary>
    public string PlcMemberMaximumExpectedValue { get; }

    /// <summary>
    /// Constructor for MultipleExpectedOutputArgs
    /// </summary>
    /// <param name="plcMemberName">DB name</param>
    /// <param name="plcMemberDataType">Data type</param>
    /// <param name="operatorType">operator type</param>
    /// <param name="minExpectedValue">minimum expected value</param>
    /// <param name="maxExpectedValue">maximum expected value</param>
    public MultipleExpectedOutputArgs( string plcMemberName, DataType plcMemberDataType, AssertTypes operatorType, string minExpectedValue, string maxExpectedValue )
    : base( plcMemberName, plcMemberDataType, operatorType, AssertBehavior.MultipleValueValidation )
    {
      // Both bounds must be non-empty, unlike the single-value args, which accept an empty
      // expected value. The name has already been checked by the base constructor.
      if ( string.IsNullOrEmpty( minExpectedValue ) )
      {
        throw new ArgumentNullException( "minExpectedValue" );
      }
      if ( string.IsNullOrEmpty( maxExpectedValue ) )
      {
        throw new ArgumentNullException( "maxExpectedValue" );
      }

      // Bounds are kept as strings with no ordering check, so a minimum above the maximum is
      // accepted.
      this.PlcMemberMinimumExpectedValue = minExpectedValue;
      this.PlcMemberMaximumExpectedValue = maxExpectedValue;
    }

    #endregion
  }
}
