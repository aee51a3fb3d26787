namespace Siemens.MC.Drives.Dcc.DccLogic.UI
{
    /// <summary>
    /// Codes of the results the DCC property editors give back (DccUIResult).
    /// </summary>
    internal enum DccUIResultCode
    {
        Ok = 0,
        ErrorInfo_ParameterNumberDuplicated = 1,
        ErrorInfo_ParameterNumberOutOfRange = 2,
        ErrorInfo_ParameterTextTooLong = 3,

        // The names the Openness exception mapping uses for the same codes.
        ExistingParameterNumber = ErrorInfo_ParameterNumberDuplicated,
        ParameterNumberOutOfRange = ErrorInfo_ParameterNumberOutOfRange,
        TextTooLong = ErrorInfo_ParameterTextTooLong
    }
}
