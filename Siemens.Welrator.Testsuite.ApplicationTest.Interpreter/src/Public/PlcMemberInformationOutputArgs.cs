namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public
{
  using System;
  using Siemens.Welrator.Testsuite.Common.Resources.DataType;
  using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;

  /// <summary>
  /// This enum is used to identify assert behavior.
  /// </summary>
  public enum AssertBehavior
  {
    /// <summary>
    /// Set by the derived args: single for one expected value, multiple for a minimum and maximum.
    /// Handlers can use it to choose which subclass to cast to.
    /// </summary>
    SingleValueValidation,
    MultipleValueValidation,

    // The names the execution logic picks its validators under.
    IgnoreOrder = SingleValueValidation,
    NotMandatory = MultipleValueValidation
  }

  /// <summary>
  /// This class is used to provide information about read values from the PLC, for assert processing.
  /// </summary>
  public class PlcMemberInformationOutputArgs : EventArgs
  {
    #region Public Properties

    /// <summary>
    /// Property for plc member name
    /// </summary>
    public string PlcMemberName { get; }

    /// <summary>
    /// Property for plc member data type
    /// </summary>
    public DataType PlcMemberDataType { get; }

    /// <summary>
    /// Property for operator type
    /// </summary>
    public AssertTypes OperatorType { get; }

    /// <summary>
    /// Property for assert behavior
    /// </summary>
    public AssertBehavior AssertBehavior { get; }

    /// <summary>
    /// Constructor for PlcMemberInformationOutputArgs
    /// </summary>
    /// <param name="plcMemberName">plc member name</param>
    /// <param name="plcMemberDataType">plc member type</param>
    /// <param name="operatorType">operator type</param>
    /// <param name="assertBehavior">assertbehavior</param>
    public PlcMemberInformationOutputArgs( string plcMemberName, DataType plcMemberDataType, AssertTypes operatorType, AssertBehavior assertBehavior )
    {
      // An empty name is rejected as well as null, both with ArgumentNullException.
      if ( string.IsNullOrEmpty( plcMemberName ) )
      {
        throw new ArgumentNullException( "plcMemberName" );
      }

      this.PlcMemberName = plcMemberName;
      // Data type and operator are stored as given without any check.
      this.PlcMemberDataType = plcMemberDataType;
      this.OperatorType = operatorType;
      this.AssertBehavior = assertBehavior;
    }

    #endregion
  }
}
