namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public
{
  using System;
  using Siemens.Welrator.Testsuite.Common.Resources.DataType;

  /// <summary>
  /// This class is used to provide information about write values to the PLC.
  /// </summary>
  public class PlcMemberInformationInputArgs : EventArgs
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
    /// Property for plc member value, which is to be written
    /// </summary>
    public string PlcMemberValue { get; }

    /// <summary>
    /// Constructor for PlcMemberInformationInputArgs
    /// </summary>
    /// <param name="plcMemberName">DB name</param>
    /// <param name="plcMemberDataType">Data type</param>
    /// <param name="plcMemberValue">value to be written</param>
    public PlcMemberInformationInputArgs( string plcMemberName, DataType plcMemberDataType, string plcMemberValue )
    {
      // A member name is required; null and empty both throw ArgumentNullException.
      if ( string.IsNullOrEmpty( plcMemberName ) )
      {
        throw new ArgumentNullException( "plcMemberName" );
      }

      this.PlcMemberName = plcMemberName;
      this.PlcMemberDataType = plcMemberDataType;
      // The value is not checked, so null or empty is passed through to the write handler.
      this.PlcMemberValue = plcMemberValue;
    }

    #endregion
  }
}
