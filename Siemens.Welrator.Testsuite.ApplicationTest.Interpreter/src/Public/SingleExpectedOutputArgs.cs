namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public
{
  using System;
  using Siemens.Welrator.Testsuite.Common.Resources.DataType;
  using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;

  /// <summary>
  /// This class is used to provide information about read values from the PLC, for assert processing with single value.
  /// </summary>
  public class SingleExpectedOutputArgs : PlcMemberInformationOutputArgs
  {
    #region Public Properties

    /// <summary>
    /// Property for expected plc member value
    /// </summary>
    public string PlcMemberExpectedValue { get; }

    /// <summary>
    /// Constructor for SingleExpectedOutputArgs
    /// </summary>
    /// <param name="plcMemberName">DB name</param>
    /// <param name="plcMemberDataType">Data type</param>
    /// <param name="operatorType">operator type</param>
    /// <param name="expectedValue">expected value</param>
    public SingleExpectedOutputArgs( string plcMemberName, DataType plcMemberDataType, AssertTypes operatorType, string expectedValue )
    : base( plcMemberName, plcMemberDataType, operatorType, AssertBehavior.SingleValueValidation )
    {
      // Only null is rejected; an empty string is kept as a valid expected value, unlike the
      // bounds in the multiple-value args.
      if ( expectedValue == null )
      {
        throw new ArgumentNullException( "expectedValue" );
      }

      this.PlcMemberExpectedValue = expectedValue;
    }

    #endregion
  }
}
