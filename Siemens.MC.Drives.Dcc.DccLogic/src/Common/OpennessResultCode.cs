namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Result codes of Openness operations.
    /// </summary>
    public enum OpennessResultCode
    {
        /// <summary>
        /// Operation succeeded.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// The type is not valid for the pin.
        /// </summary>
        Openness_Error_InvalidTypeForPin = 1000,

        /// <summary>
        /// The block type required for block creation is missing.
        /// </summary>
        BlockCreation_Error_MissingBlockType = 1001,

        /// <summary>
        /// The chart is protected and cannot be modified.
        /// </summary>
        Modification_Error_ChartIsProtected = 1002,

        /// <summary>
        /// The number the invalid-type error is also known by.
        /// </summary>
        _1000 = Openness_Error_InvalidTypeForPin,

        /// <summary>
        /// The object is know-how protected; it can't be read or changed through the API.
        /// </summary>
        AccessIsProtected = 1003,

        /// <summary>
        /// The parameter number is outside the range a DCC parameter may have.
        /// </summary>
        ParameterNumberInvalid = 1004,
    }
}
